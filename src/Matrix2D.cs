/*
 * Represents 2x2 float matrices for quarter-turn rotations and axis reflections, and applies them
 * to Vector2 values. The mutators left-multiply the stored matrix in place, so the newest
 * operation takes effect after the earlier ones when the result multiplies a vector. Copy gives an
 * independent instance that keeps an earlier state.
 */
namespace SuperTransformation {
    using SilverArcade.SilverSprite;
    using SilverArcade.SilverSprite.AI;
    using SilverArcade.SilverSprite.Audio;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;

    public class Matrix2D {
        public float m11;
        public float m12;
        public float m21;
        public float m22;

        /// <summary>
        /// Yields the zero matrix, not the identity, so start from Identity() before accumulating
        /// transforms.
        /// </summary>
        public Matrix2D() {
            m11 = 0;
            m12 = 0;
            m21 = 0;
            m22 = 0;
        }

        public Matrix2D(float m11, float m12, float m21, float m22) {
            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
        }

        static public Matrix2D Identity() {
            return new Matrix2D(1, 0, 0, 1);
        }

        /// <summary>
        /// Only 0, 90, 180 and 270 are recognised, and any other value, such as -90 or 360, gives
        /// the identity. With 90, (1, 0) maps to (0, 1).
        /// </summary>
        static public Matrix2D RotationMatrix(int degrees) {
            switch (degrees) {
	      case 0: return new Matrix2D(1, 0, 0, 1);
	      case 90: return new Matrix2D(0, -1, 1, 0);
	      case 180: return new Matrix2D(-1, 0, 0, -1);
	      case 270: return new Matrix2D(0, 1, -1, 0);
	      default: return new Matrix2D(1, 0, 0, 1);
            }
        }

        static public Matrix2D VerticalReflection() {
            return new Matrix2D(1, 0, 0, -1);
        }

        static public Matrix2D HorizontalReflection() {
            return new Matrix2D(-1, 0, 0, 1);
        }

        /// <summary>
        /// Computes L times this matrix into temporaries first, because each new entry reads old
        /// values that overwriting in place would already have changed.
        /// </summary>
        public void LeftMultiply(Matrix2D L) {
            float nm11 = (L.m11 * m11) + (L.m12 * m21);
            float nm12 = (L.m11 * m12) + (L.m12 * m22);
            float nm21 = (L.m21 * m11) + (L.m22 * m21);
            float nm22 = (L.m21 * m12) + (L.m22 * m22);

            m11 = nm11;
            m12 = nm12;
            m21 = nm21;
            m22 = nm22;
        }

        public void HorizontalReflect() {
            LeftMultiply(HorizontalReflection());
        }

        public void VerticalReflect() {
            LeftMultiply(VerticalReflection());
        }

        public void RotateCCW() {
            LeftMultiply(RotationMatrix(90));
        }

        public void RotateCW() {
            LeftMultiply(RotationMatrix(270));
        }

        public static Vector2 operator *(Matrix2D LHS, Vector2 RHS) {
            return new Vector2((LHS.m11 * RHS.X) + (LHS.m12 * RHS.Y), (LHS.m21 * RHS.X) + (LHS.m22 * RHS.Y));
        }

        /// <summary>
        /// Exact float comparison works for products of these 0 and ±1 factors. For example, two
        /// RotateCCW calls on Identity equal RotationMatrix(180).
        /// </summary>
        public static bool operator ==(Matrix2D LHS, Matrix2D RHS) {
            return LHS.m11 == RHS.m11
	      && LHS.m12 == RHS.m12
	      && LHS.m21 == RHS.m21
	      && LHS.m22 == RHS.m22;
        }

        public static bool operator !=(Matrix2D LHS, Matrix2D RHS) {
            return LHS.m11 != RHS.m11
	      || LHS.m12 != RHS.m12
	      || LHS.m21 != RHS.m21
	      || LHS.m22 != RHS.m22;
        }

        public Matrix2D Copy() {
            return new Matrix2D(m11, m12, m21, m22);
        }
    }
}
