/*
 * Models a table region before scaling, together with X and Y scale factors and a margin, and
 * derives the scaled region and the inner client region from them. Every derived property is
 * recomputed on each read from the public fields PrescaledArea, ScaleX, ScaleY and the two gaps,
 * so setting those fields changes all results at once.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Entities
{
    public class HudTableArea
    {
        /// <summary>
        /// The margin is scaled by the same factor as Area, e.g. a gap of 10 at ScaleX 0.5 gives 5.
        /// </summary>
        public double ScaledGapX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return PrescaledGapX * ScaleX; }
        }

        public double ScaledGapY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return PrescaledGapY * ScaleY; }
        }

        public double PrescaledGapX;

        public double PrescaledGapY;

        public Size PrescaledClientAreaSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new Size(PrescaledClientArea.Width, PrescaledClientArea.Height); }
        }

        public Size PrescaledtAreaSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new Size(PrescaledArea.Width, PrescaledArea.Height);}
        }

        /// <summary>
        /// Takes the scaled gap off both sides: an Area width of 100 with ScaledGapX 10 leaves 80;
        /// a gap over half the size gives a negative value, which the Size constructor rejects with
        /// an ArgumentException.
        /// </summary>
        public Size ScaledClientArea
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new Size(Area.Width - 2 * ScaledGapX, Area.Height - 2 * ScaledGapY);}
        }

        public Rect PrescaledClientArea
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return new Rect(PrescaledArea.Left + PrescaledGapX, PrescaledArea.Top + PrescaledGapY, 
                PrescaledArea.Width - 2 * PrescaledGapX, PrescaledArea.Height - 2 * PrescaledGapY);}
        }

        /// <summary>
        /// Scales about the centre, so the midpoint stays put: PrescaledArea (0,0,200,100) at 0.5
        /// gives left 0+0.5*200/2=50, top 25, size 100x50.
        /// </summary>
        public Rect Area
        { 
            [MethodImpl(MethodImplOptions.NoInlining)]
            get{ 
            return new Rect(
                PrescaledArea.Left + (1 - ScaleX) * PrescaledArea.Width / 2, 
                PrescaledArea.Top + (1 - ScaleY) * PrescaledArea.Height / 2, 
                PrescaledArea.Width * ScaleX, 
                PrescaledArea.Height * ScaleY); } 
        }

        public Rect PrescaledArea;

        public double ScaleX;

        public double ScaleY;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return string.Format(" PrescaledArea = {0};ScaledArea={1};", PrescaledArea, Area);
        }

    }
}
