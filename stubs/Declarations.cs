// Stand-in for the IDE shell's declaration repository, which knows the objects that a project's scripts
// declare, and for its Oracle name converter.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Devart.DbForge.DbObjects;
using Devart.DbForge.DeclarationRepository;
using Devart.DbForge.Projects;

namespace Devart.DbForge.DeclarationRepository
{
	public struct BitSet
	{
		readonly ulong bits;

		public BitSet(ulong bits)
		{
			this.bits = bits;
		}

		public bool Intersects(BitSet other)
		{
			return (bits & other.bits) != 0;
		}

		public static BitSet operator |(BitSet a, BitSet b) { return new BitSet(a.bits | b.bits); }
		public static bool operator ==(BitSet a, BitSet b) { return a.bits == b.bits; }
		public static bool operator !=(BitSet a, BitSet b) { return a.bits != b.bits; }
		public override bool Equals(object obj) { return obj is BitSet && (BitSet)obj == this; }
		public override int GetHashCode() { return bits.GetHashCode(); }
	}

	public static class DeclarationType
	{
		public static readonly BitSet Database = new BitSet(1);
		public static readonly BitSet Procedure = new BitSet(2);
		public static readonly BitSet Function = new BitSet(4);
		public static readonly BitSet Package = new BitSet(8);
		public static readonly BitSet PackageBody = new BitSet(16);
		public static readonly BitSet ObjectType = new BitSet(32);
		public static readonly BitSet ObjectTypeBody = new BitSet(64);
		public static readonly BitSet Trigger = new BitSet(128);
		public static readonly BitSet View = new BitSet(256);
		public static readonly BitSet MaterializedView = new BitSet(512);
	}

	public class PropertyBag : Dictionary<string, object>
	{
		public bool IsPropertySupported(string propertyName)
		{
			return ContainsKey(propertyName);
		}

		public T GetProperty<T>(string propertyName)
		{
			return (T)this[propertyName];
		}
	}

	public interface IDeclaration
	{
		string Name { get; }
		BitSet Type { get; }
		IDeclaration Parent { get; }
		PropertyBag Properties { get; }
	}

	public class Declaration : IDeclaration
	{
		public Declaration(string name, BitSet type, IDeclaration parent, string scriptMoniker)
		{
			Name = name;
			Type = type;
			Parent = parent;
			if (scriptMoniker != null)
				Properties["ScriptMoniker"] = scriptMoniker;
		}

		public string Name { get; private set; }
		public BitSet Type { get; private set; }
		public IDeclaration Parent { get; private set; }
		public PropertyBag Properties { get; } = new PropertyBag();

		public override string ToString()
		{
			return string.Join(".", SchemaViewFindNode.GetFullName(this));
		}
	}

	/// <summary>
	/// The declarations of the given types under the declaration named parentName (null: the top), its
	/// direct children only or all below it.
	/// </summary>
	public class GetAllDeclarationsStrategy
	{
		readonly string parentName;
		readonly BitSet types;
		readonly bool directChildrenOnly;

		public GetAllDeclarationsStrategy(string parentName, BitSet types, string name, bool directChildrenOnly)
		{
			this.parentName = parentName;
			this.types = types;
			this.directChildrenOnly = directChildrenOnly;
		}

		public bool Matches(IDeclaration declaration)
		{
			if (!types.Intersects(declaration.Type))
				return false;
			if (directChildrenOnly)
				return (declaration.Parent == null ? null : declaration.Parent.Name) == parentName;
			for (IDeclaration parent = declaration.Parent; parent != null; parent = parent.Parent)
				if (parent.Name == parentName)
					return true;
			return false;
		}
	}

	public interface IDeclarationRepository
	{
		Task<IList<IDeclaration>> GetDeclarations(GetAllDeclarationsStrategy strategy, IList<string> files);
	}

	/// <summary>
	/// Reads the script files of the given project files: a declaration for each schema, for each object with
	/// its schema as parent and its file as ScriptMoniker, and for each procedure and function in a package.
	/// </summary>
	public class DeclarationRepository : IDeclarationRepository
	{
		static readonly Dictionary<string, BitSet> types = new Dictionary<string, BitSet>
		{
			{ "Procedure", DeclarationType.Procedure }, { "Function", DeclarationType.Function },
			{ "Package", DeclarationType.Package }, { "PackageBody", DeclarationType.PackageBody },
			{ "ObjectType", DeclarationType.ObjectType }, { "TypeBody", DeclarationType.ObjectTypeBody },
			{ "Trigger", DeclarationType.Trigger }, { "View", DeclarationType.View },
			{ "MaterializedView", DeclarationType.MaterializedView }
		};
		static readonly Regex member = new Regex(@"^\s*(PROCEDURE|FUNCTION)\s+(\w+)", RegexOptions.IgnoreCase | RegexOptions.Multiline);

		public Task<IList<IDeclaration>> GetDeclarations(GetAllDeclarationsStrategy strategy, IList<string> files)
		{
			IList<IDeclaration> declarations = files.SelectMany(Read).Where(strategy.Matches).ToList();
			return Task.FromResult(declarations);
		}

		static IEnumerable<IDeclaration> Read(string projectPath)
		{
			string[] lines = ProjectHierarchy.ReadProjectFile(projectPath);
			Dictionary<string, Declaration> schemas = new Dictionary<string, Declaration>();
			foreach (string file in lines.Skip(2).Distinct().Where(File.Exists))
				foreach (DbObject dbObject in SqlScript.Parse(File.ReadAllText(file), lines[1].ToUpperInvariant()))
				{
					BitSet type;
					if (!types.TryGetValue(dbObject.Kind, out type))
						continue;
					Declaration schema;
					if (!schemas.TryGetValue(dbObject.Schema, out schema))
					{
						schemas[dbObject.Schema] = schema = new Declaration(dbObject.Schema, DeclarationType.Database, null, null);
						yield return schema;
					}
					Declaration declaration = new Declaration(dbObject.Name, type, schema, file);
					yield return declaration;
					if (dbObject.Kind.StartsWith("Package"))
						foreach (Match m in member.Matches(dbObject.Text))
							yield return new Declaration(m.Groups[2].Value.ToUpperInvariant(), m.Groups[1].Value.ToUpperInvariant() == "PROCEDURE" ? DeclarationType.Procedure : DeclarationType.Function, declaration, file);
				}
		}
	}
}

namespace Devart.DbForge
{
	public static class SchemaViewFindNode
	{
		/// <summary>
		/// The names of the declaration and its parents, outermost first.
		/// </summary>
		public static string[] GetFullName(IDeclaration declaration)
		{
			List<string> names = new List<string>();
			for (; declaration != null; declaration = declaration.Parent)
				names.Insert(0, declaration.Name);
			return names.ToArray();
		}
	}

	public interface ISchemaObjectNameConverter
	{
		string Build(string[] names);
	}

	/// <summary>
	/// The dotted Oracle name of the name parts; an empty part (no schema) is left out.
	/// </summary>
	public class OracleNameConverter : ISchemaObjectNameConverter
	{
		public string Build(string[] names)
		{
			return string.Join(".", names.Where(n => n != ""));
		}
	}
}
