/*
 * Holds four independent double deltas for position and size, with scaling and a threshold test on
 * their magnitudes.
 */
using System;

namespace ZenreVex.Common
{
    public partial class DeltaSize
    {
        #region Properties

        public double X;
        public double Y;
        public double Width;
        public double Height;

        #endregion

        #region Methods

        /// <summary>
        /// Returns a new instance with every component scaled and leaves this one unchanged.
        /// </summary>
        public DeltaSize GetMultiplied(double multiplier)
        {
            return new DeltaSize(X * multiplier, Y * multiplier, Width * multiplier, Height * multiplier);
        }

        public override string ToString()
        {
            return string.Format("{0},{1}; {2},{3}", X, Y, Width, Height);
        }

        /// <summary>
        /// True when any component's absolute value reaches delta, inclusive; e.g. delta 1 with
        /// Width -1.5 returns true.
        /// </summary>
        public bool IsBiggerThan(double delta)
        {
            if (Math.Abs(X) >= delta)
            {
                return true;
            }

            if (Math.Abs(Y) >= delta)
            {
                return true;
            }

            if (Math.Abs(Width) >= delta)
            {
                return true;
            }

            return Math.Abs(Height) >= delta;
        }

        #endregion
    }
}
