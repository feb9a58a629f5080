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
            Shader shader = new Shader();
            shader.name = name;
            return shader;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            name = "";
            this.shader = shader;
            color = Color.white;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
        }

        public Shader shader { get; set; }
        public Color color { get; set; }
        public Texture mainTexture { get; set; }
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        // Unity hands out a per-renderer copy here; nothing here tells the two apart.
        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }

        public override string Describe()
        {
            string s = Describing.Join(base.Describe(), "enabled=" + m_Enabled + " material=" + Describing.Name(m_Material));
            if (m_Material != null)
            {
                s += " color=" + m_Material.color;
            }
            return s;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private Color m_EndColor = Color.white;
        [SerializeField] private float m_StartWidth = 1f;
        [SerializeField] private float m_EndWidth = 1f;
        [SerializeField] private float m_WidthMultiplier = 1f;
        [SerializeField] private bool m_UseWorldSpace = true;

        // Growing keeps the old points and adds zero ones; shrinking drops the last ones.
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (CheckIndex(index))
            {
                m_Positions[index] = position;
            }
        }

        public Vector3 GetPosition(int index)
        {
            return CheckIndex(index) ? m_Positions[index] : new Vector3(0f, 0f, 0f);
        }

        // Sets the first positionCount points (positionCount itself stays).
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public Color startColor
        {
            get { return m_StartColor; }
            set { m_StartColor = value; }
        }

        public Color endColor
        {
            get { return m_EndColor; }
            set { m_EndColor = value; }
        }

        public float startWidth
        {
            get { return m_StartWidth; }
            set { m_StartWidth = value; }
        }

        public float endWidth
        {
            get { return m_EndWidth; }
            set { m_EndWidth = value; }
        }

        public float widthMultiplier
        {
            get { return m_WidthMultiplier; }
            set { m_WidthMultiplier = value; }
        }

        public bool useWorldSpace
        {
            get { return m_UseWorldSpace; }
            set { m_UseWorldSpace = value; }
        }

        private bool CheckIndex(int index)
        {
            if (index >= 0 && index < m_Positions.Length)
            {
                return true;
            }
            Debug.LogError("LineRenderer: index " + index + " out of bounds (positionCount " + m_Positions.Length + ")");
            return false;
        }

        public override string Describe()
        {
            return Describing.Join(base.Describe(), "positionCount=" + m_Positions.Length + " startColor=" + m_StartColor
                + " endColor=" + m_EndColor + " width=" + Describing.Num(m_StartWidth) + ".." + Describing.Num(m_EndWidth)
                + " x" + Describing.Num(m_WidthMultiplier) + " useWorldSpace=" + m_UseWorldSpace);
        }
    }
}
