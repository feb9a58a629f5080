// Stand-in for Facepunch's Highlight camera effect: a plain component, nothing is drawn here.
using UnityEngine;

namespace Facepunch
{
    public class Highlight : MonoBehaviour
    {
    }
}
