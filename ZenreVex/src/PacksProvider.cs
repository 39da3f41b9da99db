/*
 * Gathers the distinct, non-empty PackId values of all filters in the repository into
 * UsedPacksIds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace ZenreVex
{
    public class PacksProvider
    {
	    public static List<string> UsedPacksIds;
	    /// <summary>
	    /// readonly fixes only the array references; the 16-byte contents can still be written.
	    /// </summary>
	    public static readonly byte[] Key = new byte[16];
	    public static readonly byte[] IV = new byte[16];
	    public static readonly byte[] KeyObsolete = new byte[16];
	    public static readonly byte[] IVObsolete = new byte[16];

	    public static void CheckUserPacksIds()
	    {
		    // UsedPacksIds stays null until this runs, and each call replaces the list rather than
		    // merging into it.
		    UsedPacksIds = Workflow.Get<Repository<Filter>>().ListObjects.Where(x => !String.IsNullOrEmpty(x.PackId)).Select(x => x.PackId).Distinct().ToList();
	    }
	}
}
