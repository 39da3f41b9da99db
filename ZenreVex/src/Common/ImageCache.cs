namespace ZenreVex.Common
{
    /// <summary>
    /// The shared cache of the images the views show, got through Workflow so one instance can be
    /// registered for all of them. Badges read their image files directly, so nothing is cached in
    /// it yet.
    /// </summary>
    public class ImageCache
    {
    }
}
