/*
 * Draws grid lines over a DynamicGrid panel: it re-renders after each arrange, then outlines the
 * whole panel and each child at the top-left corner of its cell. Cell corners are running sums of
 * the actual column widths and row heights.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;

namespace ZenreVex.PopupHudEditor
{
	public class StatsTableGrid : DynamicGrid
	{
		public static readonly DependencyProperty GridBrushProperty = DependencyProperty.Register(
			"GridBrush", typeof(Brush), typeof(StatsTableGrid), new PropertyMetadata(Brushes.Gray));

		public static readonly DependencyProperty GridThicknessProperty = DependencyProperty.Register(
			"GridThickness", typeof(double), typeof(StatsTableGrid), new PropertyMetadata(0.4));

		public Brush GridBrush
		{
			get { return (Brush)GetValue(GridBrushProperty); }
			set { SetValue(GridBrushProperty, value); }
		}
		public double GridThickness
		{
			get { return (double)GetValue(GridThicknessProperty); }
			set { SetValue(GridThicknessProperty, value); }
		}

		#region Overridden Methods
		/// <summary>
		/// OnRender reads ActualWidth, ActualHeight and RenderSize, which arrange sets, so
		/// invalidating here keeps the drawn lines in step with the new layout.
		/// </summary>
		protected override Size ArrangeOverride(Size arrangeSize)
		{
			var res = base.ArrangeOverride(arrangeSize);
			InvalidateVisual();
			return res;
		}

		protected override void OnRender(DrawingContext dc)
		{
			// The panel's background goes first, so the lines are drawn over it.
			base.OnRender(dc);
			// One pen outlines the panel and every cell, at half GridThickness: the default 0.4
			// gives 0.2-wide strokes.
			var borderPen = new Pen(GridBrush, GridThickness / 2); 
			dc.DrawRectangle(null, borderPen, new Rect(0, 0, RenderSize.Width, RenderSize.Height));

			var columnOfssets = new double[ColumnDefinitions.Count];
			var rowOffsets = new double[RowDefinitions.Count];

			// Widths 50, 30 and 20 give column offsets 0, 50 and 80.
			double x = 0; 
			for (int i = 0; i < ColumnDefinitions.Count; i++)
			{
				columnOfssets[i] = x;
				x += ColumnDefinitions[i].ActualWidth; 
			}

			double y = 0; 
			for (int i = 0; i < RowDefinitions.Count; i++)
			{
				rowOffsets[i] = y;
				y += RowDefinitions[i].ActualHeight;
			}
			foreach (UIElement field in Children)
			{
				var column = GetColumn(field);
				var row = GetRow(field);
				// A child whose column or row lies past the definitions is logged as a warning and
				// skipped, so the offset arrays below are never indexed out of range.
				if (columnOfssets.Length <= column)
				{
					LogSessions.Main.LogErrorUnqiue(
						$"in StatsTableGrid.OnRender, cell.Column = {column} is out of possible range {columnOfssets.Length}", null, Level.Warning);
					continue;
				}
				if (rowOffsets.Length <= row)
				{
					LogSessions.Main.LogErrorUnqiue(
						$"in StatsTableGrid.OnRender, cell.Row = {row} is out of possible range {rowOffsets.Length}", null, Level.Warning);
					continue;
				}
				// The outline takes the child's RenderSize, not the cell's, so a child smaller
				// than its cell gets a smaller rectangle.
				dc.DrawRectangle(null, borderPen, new Rect(
					new Point(
						columnOfssets[GetColumn(field)],
						rowOffsets[GetRow(field)]),
					field.RenderSize));
			}
		}
		#endregion
	}
}
