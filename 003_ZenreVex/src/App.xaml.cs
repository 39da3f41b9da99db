using System.Windows;

namespace ZenreVex
{
    /// <summary>The program's start.</summary>
    public partial class App : Application
    {
    }
}
