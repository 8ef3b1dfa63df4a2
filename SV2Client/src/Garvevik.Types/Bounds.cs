using System;
using ProtoBuf;

namespace Garvevik.Types
{
    /// <summary>
    /// Describe a screen area with a rectangle.
    /// </summary>
    [ProtoContract]
    public class Bounds : IEquatable<Bounds>, IDeepCloneable
    {
        /// <summary>
        /// Parameterless constructor; DeepClone builds its blank target with it.
        /// </summary>
        public Bounds()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Garvevik.Types.Bounds"/> class.
        /// </summary>
        /// <param name="left">The left coordinate.</param>
        /// <param name="top">The top coordinate.</param>
        /// <param name="right">The right coordinate.</param>
        /// <param name="bottom">The bottom coordinate.</param>
        public Bounds(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Gets or sets the left most coordinate in the screen area.
        /// </summary>
        /// <value>The left coordinate of the bounds.</value>
        [ProtoMember(1)]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the top most coordinate in the screen area.
        /// </summary>
        /// <value>The top coordinate of the bounds.</value>
        [ProtoMember(2)]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the right most coordinate in the screen area.
        /// </summary>
        /// <value>The right coordinate of the bounds.</value>
        [ProtoMember(3)]
        public int Right { get; set; }

        /// <summary>
        /// Gets or sets the bottom most coordinate in the screen area.
        /// </summary>
        /// <value>The bottom coordinate of the bounds.</value>
        [ProtoMember(4)]
        public int Bottom { get; set; }

        /// <summary>
        /// Null on both sides is equal, and a null left side never calls Equals.
        /// </summary>
        public static bool operator == (Bounds left, Bounds right)
        {
            if (ReferenceEquals (left, null))
            {
                return ReferenceEquals (right, null);
            }

            return left.Equals (right);
        }

        public static bool operator != (Bounds left, Bounds right)
        {
            return !(left == right);
        }

        public override bool Equals (object obj)
        {
            // The is check returns false for null and for non-Bounds objects before the typed
            // overload runs.
            return (obj is Bounds) ? Equals (obj as Bounds) : false;
        }

        public bool Equals (Bounds other)
        {
            if (ReferenceEquals (other, null))
            {
                return false;
            }

            if (ReferenceEquals (this, other))
            {
                return true;
            }

            // Exact type match, so a subclass never equals a plain Bounds with the same
            // coordinates.
            if (GetType () != other.GetType ())
            {
                return false;
            }

            return Left == other.Left &&
            Top == other.Top &&
            Right == other.Right &&
            Bottom == other.Bottom;
        }

        public override int GetHashCode ()
        {
            unchecked
            {
                // Folds in Left, Top, Right, Bottom in that order, so swapping coordinates changes
                // the hash. For example, Bounds(0,0,0,0) hashes to 17 * 23^4 = 4757297.
                return (((17 * 23 + Left.GetHashCode ()) * 23 + Top.GetHashCode ()) * 23 + Right.GetHashCode ()) * 23 + Bottom.GetHashCode ();
            }
        }

        public override string ToString ()
        {
            return string.Format ("Left: {0}, Top: {1}, Right: {2}, Bottom: {3}", Left, Top, Right, Bottom);
        }

        /// <summary>
        /// Virtual entry point. The protected overload copies the four ints into whatever instance
        /// it is given.
        /// </summary>
        public virtual object DeepClone ()
        {   
            return DeepClone (new Bounds ());
        }

        /// <summary>
        /// Given null, it returns null. Otherwise it overwrites all four coordinates and returns
        /// the same object.
        /// </summary>
        protected Bounds DeepClone (Bounds obj)
        {
            if (obj == null)
            {
                return null;
            }

            obj.Left = Left;
            obj.Top = Top;
            obj.Right = Right;
            obj.Bottom = Bottom;

            return obj;
        }
    }
}
