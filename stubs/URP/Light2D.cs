// Stand-in for the Universal Render Pipeline's 2D lights (UnityEngine.Rendering.Universal.Light2D): a component holding its settings.
using UnityEngine;

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public enum LightType { Parametric = 0, Freeform = 1, Sprite = 2, Point = 3, Global = 4 }
        public LightType lightType = LightType.Point;
        public Color color = Color.white;
        public float intensity = 1f;
        public float pointLightInnerRadius;
        public float pointLightOuterRadius = 1f;
        public float pointLightInnerAngle = 360f;
        public float pointLightOuterAngle = 360f;
        public float falloffIntensity = 0.5f;
        public float shapeLightFalloffSize = 0.5f;
        public float volumeIntensity;
        public bool volumetricEnabled;
        public bool shadowsEnabled;
        public float shadowIntensity = 0.75f;
        public int blendStyleIndex;
        public int lightOrder;
    }
}
