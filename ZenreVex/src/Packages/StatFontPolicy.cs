using ZenreVex.Common;

namespace ZenreVex.Packages {
  /// <summary>
  /// Groups three FontOptions settings as public, writable fields with no behaviour.
  /// </summary>
  public class StatFontPolicy {
    public FontOptions Primary;
    public FontOptions Usual;
    public FontOptions Secondary;
  }
}
