/*
 * Abstract base whose subclasses each turn a DragInfo into a WPF DataTemplate through Convert.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;


namespace ZenreVex.Common
{
	public abstract class AdornerTemplateConverter
	{
		public abstract DataTemplate Convert(DragInfo dragInfo);
	}
}
