/*
 * Saves entities as protobuf bytes encrypted with the pack key and IV, and loads them back: files
 * with the locked extension are decrypted, and others use the plain loader. Loading keeps the
 * current key pair in static fields. A failed decrypt or deserialize switches both fields to the
 * other pair and retries once, and that switch stays in place for later loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClientServerCommon;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	public class LockedObjectHelper
	{
		private static byte[] Key = PacksProvider.Key;

		private static byte[] IV = PacksProvider.IV;

		public static string SaveLockedEntity<T>(T entity, string dir) where T : MultiEntity
		{
			DirectoryHelper.CreateIfNotExists(dir);
			string text = string.Format("{0}\\{1}", dir, SavingByNameIdService.GetFileName(entity.Name, entity.Id, PathsProvider.GetExtensionLocked<T>()));
			File.WriteAllBytes(text, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(entity), PacksProvider.Key, PacksProvider.IV));
			return text;
		}

		public static T LoadLockedEntity<T>(string path)
		{
			try
			{
				return ProtoHelper.Deserialize<T>(SymmetricCryptHelper.Decrypt(File.ReadAllBytes(path), Key, IV));
			}
			catch (FileNotFoundException)
			{
				// A missing file is rethrown at once and does not trigger the key swap.
				throw;
			}
			catch (Exception)
			{
				Key = ((Key == PacksProvider.Key) ? PacksProvider.KeyObsolete : PacksProvider.Key);
				IV = ((IV == PacksProvider.IV) ? PacksProvider.IVObsolete : PacksProvider.IV);
				// If this second attempt also fails, its exception propagates and the swapped pair
				// remains.
				return ProtoHelper.Deserialize<T>(SymmetricCryptHelper.Decrypt(File.ReadAllBytes(path), Key, IV));
			}
		}

		public static T DecryptAndLoad<T>(string path)
		{
			if (path.EndsWith(PathsProvider.GetExtensionLocked<T>()))
			{
				return LoadLockedEntity<T>(path);
			}
			return new SaveLoadObjectProto().LoadObject<T>(path);
		}

		public static IEnumerable<string> GetMultiEntityFiles<T>(string dir, SearchOption searchOption)
		{
			// Union drops duplicate paths, so a file matched by both patterns is listed once.
			return Directory.GetFiles(dir, "*" + PathsProvider.GetExtensionLocked<T>(), searchOption).Union(Directory.GetFiles(dir, "*" + PathsProvider.GetExtension<T>(), searchOption));
		}
	}
}
