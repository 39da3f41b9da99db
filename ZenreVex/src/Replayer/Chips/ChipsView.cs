/*
 * Draws heaps of chips inside a horizontal panel. Each heap is a canvas of overlapping images. A
 * change to either dependency property clears and rebuilds all children. Chip images are loaded
 * once per file name into a static cache that every instance shares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZenreVex.Replayer.Chips
{
    /// <summary>
    /// Draws heaps of chips side by side, each heap a column of its chips' images, the first chip
    /// at the bottom.
    /// </summary>
    public class ChipsView : StackPanel
    {
        /// <summary>
        /// Defaults to 20, and a change to either property redraws every heap.
        /// </summary>
        public static readonly DependencyProperty ChipWidthProperty = DependencyProperty.Register(nameof(ChipWidth), typeof(double),
            typeof(ChipsView), new PropertyMetadata(20d, (d, e) => ((ChipsView)d).Rebuild()));

        public static readonly DependencyProperty ChipsProperty = DependencyProperty.Register(nameof(Chips), typeof(List<List<ReplayerChip>>),
            typeof(ChipsView), new PropertyMetadata(null, (d, e) => ((ChipsView)d).Rebuild()));

        /// <summary>
        /// The cache is keyed by the file name as given, shared by all instances and only ever
        /// added to.
        /// </summary>
        private static readonly Dictionary<string, ImageSource> Images = new Dictionary<string, ImageSource>();

        public ChipsView()
        {
            Orientation = Orientation.Horizontal;
            VerticalAlignment = VerticalAlignment.Bottom;
            IsHitTestVisible = false;
        }

        public double ChipWidth
        {
            get => (double)GetValue(ChipWidthProperty);
            set => SetValue(ChipWidthProperty, value);
        }

        public List<List<ReplayerChip>> Chips
        {
            get => (List<List<ReplayerChip>>)GetValue(ChipsProperty);
            set => SetValue(ChipsProperty, value);
        }

        private void Rebuild()
        {
            Children.Clear();
            // A null list or a width of zero or less leaves the panel empty.
            if (Chips == null || ChipWidth <= 0)
                return;

            // A chip seen from the side: each one above shows a sixth of the one under it.
            double step = ChipWidth / 6;
            foreach (List<ReplayerChip> heap in Chips)
            {
                // A canvas is one chip high plus one step for each further chip. For example, with
                // width 20 the step is about 3.33, so a heap of 4 is 20 + 3 × 3.33 = 30 high. An
                // empty heap still takes 20.
                var column = new Canvas { Width = ChipWidth, Height = ChipWidth + step * Math.Max(0, heap.Count - 1), Margin = new Thickness(0, 0, 1, 0) };
                for (int i = 0; i < heap.Count; i++)
                {
                    var image = new Image { Width = ChipWidth, Height = ChipWidth, Source = GetImage(heap[i].FileName) };
                    Canvas.SetLeft(image, 0);
                    // Chip i sits i steps above the bottom. Later chips are added later, so they
                    // are drawn over the ones below them.
                    Canvas.SetBottom(image, i * step);
                    column.Children.Add(image);
                }
                Children.Add(column);
            }
        }

        private static ImageSource GetImage(string fileName)
        {
            // A missing or empty file name gives a null source, so that chip's space stays blank.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return null;

            // The lock guards the static dictionary.
            lock (Images)
            {
                if (!Images.TryGetValue(fileName, out ImageSource image))
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    // OnLoad reads the whole file during EndInit, so the file is not kept open.
                    // Freezing lets the one bitmap be shared across views and threads.
                    bitmap.CacheOption = BitmapCacheOption.OnLoad;
                    // Uri needs an absolute path, so a relative file name is resolved first.
                    bitmap.UriSource = new Uri(Path.GetFullPath(fileName));
                    bitmap.EndInit();
                    bitmap.Freeze();
                    Images[fileName] = image = bitmap;
                }
                return image;
            }
        }
    }
}
