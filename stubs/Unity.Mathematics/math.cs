// Stand-in for Unity.Mathematics: the scalar `math` functions (float, double, int), usable with `using static`.
#pragma warning disable CS8981 // lower-case type name, as in Unity.Mathematics
using System;

namespace Unity.Mathematics
{
    public static class math
    {
        public const float PI = (float)Math.PI;
        public const double PI_DBL = Math.PI;
        public const float E = (float)Math.E;
        public const double E_DBL = Math.E;
        public const float EPSILON = 1.1920929e-7f;
        public const float INFINITY = float.PositiveInfinity;

        public static float pow(float x, float y) => (float)Math.Pow(x, y);
        public static double pow(double x, double y) => Math.Pow(x, y);
        public static float exp(float x) => (float)Math.Exp(x);
        public static double exp(double x) => Math.Exp(x);
        public static float exp2(float x) => (float)Math.Pow(2, x);
        public static double exp2(double x) => Math.Pow(2, x);
        public static float exp10(float x) => (float)Math.Pow(10, x);
        public static double exp10(double x) => Math.Pow(10, x);
        public static float log(float x) => (float)Math.Log(x);
        public static double log(double x) => Math.Log(x);
        public static float log2(float x) => (float)Math.Log2(x);
        public static double log2(double x) => Math.Log2(x);
        public static float log10(float x) => (float)Math.Log10(x);
        public static double log10(double x) => Math.Log10(x);
        public static float sqrt(float x) => (float)Math.Sqrt(x);
        public static double sqrt(double x) => Math.Sqrt(x);
        public static float rcp(float x) => 1f / x;
        public static double rcp(double x) => 1.0 / x;

        /// <summary>Rounds half to even, as System.Math.Round (which Unity.Mathematics calls).</summary>
        public static float round(float x) => (float)Math.Round(x);
        public static double round(double x) => Math.Round(x);
        public static float ceil(float x) => (float)Math.Ceiling(x);
        public static double ceil(double x) => Math.Ceiling(x);
        public static float floor(float x) => (float)Math.Floor(x);
        public static double floor(double x) => Math.Floor(x);
        public static float trunc(float x) => (float)Math.Truncate(x);
        public static double trunc(double x) => Math.Truncate(x);
        public static float frac(float x) => x - floor(x);
        public static double frac(double x) => x - floor(x);

        public static int abs(int x) => Math.Abs(x);
        public static float abs(float x) => Math.Abs(x);
        public static double abs(double x) => Math.Abs(x);
        public static int sign(int x) => Math.Sign(x);
        public static float sign(float x) => x > 0f ? 1f : x < 0f ? -1f : 0f;
        public static double sign(double x) => x > 0 ? 1 : x < 0 ? -1 : 0;
        public static int min(int x, int y) => x < y ? x : y;
        public static long min(long x, long y) => x < y ? x : y;
        public static float min(float x, float y) => float.IsNaN(y) || x < y ? x : y;
        public static double min(double x, double y) => double.IsNaN(y) || x < y ? x : y;
        public static int max(int x, int y) => x > y ? x : y;
        public static long max(long x, long y) => x > y ? x : y;
        public static float max(float x, float y) => float.IsNaN(y) || x > y ? x : y;
        public static double max(double x, double y) => double.IsNaN(y) || x > y ? x : y;
        public static int clamp(int x, int a, int b) => max(a, min(b, x));
        public static float clamp(float x, float a, float b) => max(a, min(b, x));
        public static double clamp(double x, double a, double b) => max(a, min(b, x));
        public static float saturate(float x) => clamp(x, 0f, 1f);
        public static double saturate(double x) => clamp(x, 0.0, 1.0);

        /// <summary>Unclamped: x + s * (y - x).</summary>
        public static float lerp(float x, float y, float s) => x + s * (y - x);
        public static double lerp(double x, double y, double s) => x + s * (y - x);
        public static float unlerp(float a, float b, float x) => (x - a) / (b - a);
        public static double unlerp(double a, double b, double x) => (x - a) / (b - a);
        public static float remap(float a, float b, float c, float d, float x) => lerp(c, d, unlerp(a, b, x));
        public static double remap(double a, double b, double c, double d, double x) => lerp(c, d, unlerp(a, b, x));
        public static float smoothstep(float a, float b, float x) { float t = saturate((x - a) / (b - a)); return t * t * (3f - 2f * t); }
        public static double smoothstep(double a, double b, double x) { double t = saturate((x - a) / (b - a)); return t * t * (3.0 - 2.0 * t); }
        public static float step(float y, float x) => x >= y ? 1f : 0f;
        public static double step(double y, double x) => x >= y ? 1.0 : 0.0;

        public static float sin(float x) => (float)Math.Sin(x);
        public static double sin(double x) => Math.Sin(x);
        public static float cos(float x) => (float)Math.Cos(x);
        public static double cos(double x) => Math.Cos(x);
        public static float tan(float x) => (float)Math.Tan(x);
        public static double tan(double x) => Math.Tan(x);
        public static float atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static double atan2(double y, double x) => Math.Atan2(y, x);
        public static float radians(float x) => x * (PI / 180f);
        public static double radians(double x) => x * (PI_DBL / 180.0);
        public static float degrees(float x) => x * (180f / PI);
        public static double degrees(double x) => x * (180.0 / PI_DBL);

        public static bool isnan(float x) => float.IsNaN(x);
        public static bool isnan(double x) => double.IsNaN(x);
        public static bool isinf(float x) => float.IsInfinity(x);
        public static bool isinf(double x) => double.IsInfinity(x);
        public static bool isfinite(float x) => float.IsFinite(x);
        public static bool isfinite(double x) => double.IsFinite(x);
    }
}
