// Stand-in for Unity.Mathematics: the scalar `math` functions the game uses (double), usable with `using static`.
#pragma warning disable CS8981 // lower-case type name, as in Unity.Mathematics
using System;

namespace Unity.Mathematics
{
    public static class math
    {
        public static double pow(double x, double y) => Math.Pow(x, y);
        public static double log10(double x) => Math.Log10(x);
        public static double round(double x) => Math.Round(x);
        public static double ceil(double x) => Math.Ceiling(x);
        public static double lerp(double x, double y, double s) => x + s * (y - x);
    }
}
