/*
 * Builds one MEF catalog from a directory and every subdirectory under it, using one
 * DirectoryCatalog per folder with the same ReflectionContext, joined in an AggregateCatalog. The
 * folder set is fixed when the catalog is constructed. Refresh only rescans those existing
 * folders.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Evvovik.Framework.AppDomain
{
	public class RecursiveDirectoryCatalog : ComposablePartCatalog
	{
		private readonly AggregateCatalog _aggregateCatalog;

		public RecursiveDirectoryCatalog(string path, ReflectionContext reflectionContext)
		{
			_aggregateCatalog = new AggregateCatalog();
			Initialize(path, reflectionContext);
		}

		/// <summary>
		/// Puts path first, then each child's subtree in turn. For example, it gives Plugins, A,
		/// A/B, C when GetDirectories lists A before C.
		/// </summary>
		private IEnumerable<string> GetFoldersRecursive(string path)
		{
			var lst = new List<string> { path };
			var dirs = Directory.GetDirectories(path);
			foreach (var dir in dirs)
				lst.AddRange(GetFoldersRecursive(dir));
			return lst;
		}

		public void Refresh()
		{
			foreach (var catalog in _aggregateCatalog.Catalogs.OfType<DirectoryCatalog>())
			{
				catalog.Refresh();
			}
		}

		private void Initialize(string path, ReflectionContext reflectionContext)
		{
			var folders = GetFoldersRecursive(path);
			var directoryCatalog = folders.Select(dir => new DirectoryCatalog(dir, reflectionContext));
			foreach (var dcatalog in directoryCatalog)
				_aggregateCatalog.Catalogs.Add(dcatalog);
		}

		public override IQueryable<ComposablePartDefinition> Parts
		{
			get
			{
				return _aggregateCatalog.Parts;
			}
		}
	}
}
