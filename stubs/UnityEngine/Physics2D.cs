// Stand-in for Unity's 2D physics (Physics2D, Rigidbody2D, Collider2D): see issue; filled in below.
namespace UnityEngine
{
    public static partial class Physics2D
    {
        internal static void Step(float dt) { }
    }
}
