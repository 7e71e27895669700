// Stand-in for the Oracle server behind the connection: a catalogue read from a script of CREATE statements,
// the connection on it, its database-object manager and the SQL executor that runs ALTER ... COMPILE on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Devart.DbForge.ComponentModel;
using Devart.DbForge.Data;
using Devart.DbForge.DbObjects;
using Devart.DbForge.Edit;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.DbForge.DbObjects
{
	public class DbObject
	{
		public string Kind { get; set; }
		public string Schema { get; set; }
		public string Name { get; set; }
		public string Text { get; set; }

		public override string ToString()
		{
			return Kind + " " + Schema + "." + Name;
		}
	}

	/// <summary>
	/// Reads the CREATE [OR REPLACE] statements of a script; an object without a schema is in defaultSchema.
	/// </summary>
	public static class SqlScript
	{
		static readonly Regex create = new Regex(@"^\s*CREATE\s+(?:OR\s+REPLACE\s+)?(MATERIALIZED\s+VIEW\s+LOG\s+ON|MATERIALIZED\s+VIEW|PACKAGE\s+BODY|TYPE\s+BODY|DATABASE\s+LINK|TABLE|VIEW|PACKAGE|PROCEDURE|FUNCTION|TRIGGER|SEQUENCE|SYNONYM|CLUSTER|TYPE)\s+(?:(\w+)\.)?(\w+)(?:\s+(?:AS|IS)\s+(OBJECT|VARRAY|VARYING|TABLE))?", RegexOptions.IgnoreCase | RegexOptions.Multiline);

		public static List<DbObject> Parse(string script, string defaultSchema)
		{
			List<DbObject> objects = new List<DbObject>();
			for (Match m = create.Match(script); m.Success; m = m.NextMatch())
			{
				Match next = m.NextMatch();
				string kind = string.Concat(Regex.Split(m.Groups[1].Value.ToUpperInvariant(), @"\s+").Where(w => w != "ON").Select(w => w[0] + w.Substring(1).ToLowerInvariant()));
				string typeKind = m.Groups[4].Value.ToUpperInvariant();
				if (kind == "Type")
					kind = typeKind == "TABLE" ? "TableType" : typeKind.StartsWith("VAR") ? "ArrayType" : "ObjectType";
				objects.Add(new DbObject
				{
					Kind = kind,
					Schema = m.Groups[2].Success ? m.Groups[2].Value.ToUpperInvariant() : defaultSchema,
					Name = m.Groups[3].Value.ToUpperInvariant(),
					Text = script.Substring(m.Index, (next.Success ? next.Index : script.Length) - m.Index).Trim()
				});
			}
			return objects;
		}
	}

	public class OracleServer
	{
		public const string Version = "Oracle Database 19c Release 19.3.0.0.0";
		public static readonly string[] Kinds = { "Table", "View", "MaterializedView", "MaterializedViewLog", "Package", "PackageBody", "Procedure", "Function", "Trigger", "Sequence", "Synonym", "DatabaseLink", "Cluster", "ArrayType", "ObjectType", "TypeBody", "TableType", "XmlSchema" };

		public OracleServer(string scriptPath, string defaultSchema)
		{
			Objects = SqlScript.Parse(File.ReadAllText(scriptPath), defaultSchema.ToUpperInvariant());
		}

		public List<DbObject> Objects { get; private set; }
	}

	public class OracleConnectionSupport : IDataConnectionSupport
	{
		public OracleConnectionSupport(OracleServer server, string schema)
		{
			Server = server;
			Database = schema.ToUpperInvariant();
			DbObjectManager = new DbObjectManager(server, Database);
		}

		public OracleServer Server { get; private set; }
		public string Database { get; private set; }
		public string ServerVersion { get { return OracleServer.Version; } }
		public IServerInformation ServerInformation { get; } = new ServerInformation();
		public object DbObjectManager { get; private set; }

		/// <summary>
		/// A schema ("Database"); no name means the connection's own.
		/// </summary>
		public object CreateObjectByType(string name, bool a, bool b, bool c, object parent, string type)
		{
			return new SchemaObject { Schema = string.IsNullOrEmpty(name) ? Database : name.ToUpperInvariant() };
		}
	}

	public interface IContainerObject
	{
		string Schema { get; }
	}

	public class SchemaObject : IContainerObject
	{
		public string Schema { get; set; }
	}

	public class DbObjectCollection : IContainerObject
	{
		public string ItemType { get; set; }
		public string Schema { get; set; }

		public override string ToString()
		{
			return ItemType;
		}
	}

	public interface IDbObjectNode : INode
	{
	}

	public class DbObjectNode : Node, IDbObjectNode
	{
		public DbObjectNode(INode parent, object nodeObject) : base(parent, nodeObject)
		{
		}
	}

	public class DbObjectManager
	{
		readonly OracleServer server;
		readonly string ownSchema;

		public DbObjectManager(OracleServer server, string ownSchema)
		{
			this.server = server;
			this.ownSchema = ownSchema;
		}

		/// <summary>
		/// A schema's children are one collection a kind; a collection's are its objects in the connection's
		/// own schema, or in the collection's schema when CertainSchema is asked.
		/// </summary>
		public IList CreateChildren(object command, IContainerObject container, bool force, SchemaType schemaType, IAsyncOperation asyncOperation)
		{
			DbObjectCollection collection = container as DbObjectCollection;
			if (collection == null)
				return new ArrayList(OracleServer.Kinds.Select(k => new DbObjectCollection { ItemType = k, Schema = container.Schema }).ToArray());
			string schema = schemaType == SchemaType.CertainSchema ? collection.Schema : ownSchema;
			return new ArrayList(server.Objects.Where(o => o.Kind == collection.ItemType && o.Schema == schema).ToArray());
		}
	}
}

namespace Devart.DbForge.Data
{
	public enum OutputLevel
	{
		AffectedCountOnly
	}

	public interface ISqlStatement
	{
		int Offset { get; }
	}

	public class SqlStatement : ISqlStatement
	{
		public int Offset { get; set; }
	}

	/// <summary>
	/// Runs its SQL's statements in order on a worker thread; an ALTER ... COMPILE of an object that the
	/// server lacks is reported to the ErrorProvider as Oracle reports it.
	/// </summary>
	public class SqlExecutor : ISqlExecutor, IAsyncOperation, IPropertyProvider
	{
		volatile bool cancelled;
		SqlStatement currentStatement;
		int executedCount;

		public string Moniker { get; set; }
		public bool NavigateToError { get; set; }
		public OutputLevel OutputLevel { get; set; }
		public IDataConnectionSupport ConnectionSupport { get; set; }
		public IErrorProvider ErrorProvider { get; set; }
		public string Sql { get; set; }
		public bool IsDone { get; private set; } = true;
		public event EventHandler<AsyncOperationEventArgs> Done;

		public void Start(bool synchronous)
		{
			IsDone = false;
			cancelled = false;
			executedCount = 0;
			if (synchronous)
				Run();
			else
				new Thread(Run) { IsBackground = true }.Start();
		}

		public void Cancel()
		{
			cancelled = true;
		}

		void Run()
		{
			OracleConnectionSupport connection = (OracleConnectionSupport)ConnectionSupport;
			foreach (Match statement in Regex.Matches(Sql, @"[^;\s][^;]*"))
			{
				if (cancelled)
					break;
				currentStatement = new SqlStatement { Offset = statement.Index };
				ShellLog.Write("SQL> " + statement.Value);
				Match compile = Regex.Match(statement.Value, @"^ALTER\s.*?(\S+)\s+COMPILE\b", RegexOptions.IgnoreCase);
				string[] name = compile.Groups[1].Value.ToUpperInvariant().Split('.');
				string schema = name.Length > 1 ? name[0] : connection.Database;
				if (!compile.Success)
					ErrorProvider.AddError(ErrorCategory.Error, "ORA-00900: invalid SQL statement", Moniker, currentStatement);
				else if (!connection.Server.Objects.Any(o => o.Schema == schema && o.Name == name.Last()))
					ErrorProvider.AddError(ErrorCategory.Error, "ORA-04043: object " + compile.Groups[1].Value + " does not exist", Moniker, currentStatement);
				executedCount++;
			}
			// The run counts as done once its Done handlers have had it.
			Done?.Invoke(this, new AsyncOperationEventArgs());
			IsDone = true;
		}

		public bool IsPropertySupported(string propertyName)
		{
			return propertyName == "PropertyCurrentStatement" || propertyName == "PropertyExecutedCount";
		}

		public object GetProperty(string propertyName)
		{
			return propertyName == "PropertyCurrentStatement" ? (object)currentStatement : executedCount;
		}
	}
}

namespace Devart.DbForge
{
	public interface ISqlExecutor
	{
		string Moniker { get; set; }
		bool NavigateToError { get; set; }
		OutputLevel OutputLevel { get; set; }
		IDataConnectionSupport ConnectionSupport { get; set; }
		IErrorProvider ErrorProvider { get; set; }
		string Sql { get; set; }
	}
}
