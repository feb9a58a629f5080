// Stand-in for Unity's shaders, materials and renderers: state only, nothing is drawn.
using System;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private Shader()
        {
        }

        public static Shader Find(string name)
        {
            return new Shader();
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        // Unity hands out a per-renderer copy here; nothing here tells the two apart.
        public Material material { get; set; }

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "enabled=" + enabled + " material=" + Describing.Name(material));
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

        // Growing keeps the old points and adds zero ones; shrinking drops the last ones.
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, value); }
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        // Sets the first positionCount points (positionCount itself stays).
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, m_Positions.Length);
        }

        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "positionCount=" + m_Positions.Length + " startColor=" + startColor
                + " endColor=" + endColor + " width=" + Describing.Num(startWidth) + ".." + Describing.Num(endWidth));
        }
    }
}
