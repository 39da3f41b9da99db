namespace ZenreVex.Database
{
    /// <summary>
    /// The server and the database the program works with (ConfigDbServer is one).
    /// </summary>
    public interface IConnectionProvider
    {
        ServerConnection ServerConnection { get; }

        string DatabaseName { get; }
    }
}
