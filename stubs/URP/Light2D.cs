// Stand-in for the Universal Render Pipeline's 2D lights (UnityEngine.Rendering.Universal.Light2D): a component holding its settings.
using UnityEngine;

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public enum LightType { Point = 3, Global = 4 }
        public LightType lightType = LightType.Point;
        public float intensity = 1f;
        public float pointLightInnerRadius;
        public float pointLightOuterRadius = 1f;
    }
}
