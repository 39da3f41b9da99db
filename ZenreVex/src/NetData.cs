/*
 * Holds one process-wide key answer in a public static field.
 */
using ClientServerCommon;

namespace ZenreVex
{
    public class NetData
    {
        public static AssymetricOpenedKeyAnswer KeyAnswer;
    }
}
