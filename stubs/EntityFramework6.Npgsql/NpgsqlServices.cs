// Stand-in for the EntityFramework6.Npgsql package, which no registry here serves: the Entity
// Framework 6 provider services for invariant name "Npgsql". Each command tree becomes PostgreSQL
// SQL (SqlGenerator) on an NpgsqlCommand of the served Npgsql driver.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using NpgsqlTypes;

namespace Npgsql
{
    public class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        protected override string GetDbProviderManifestToken(DbConnection Connection)
        {
            return "15";
        }

        protected override DbProviderManifest GetDbProviderManifest(string ManifestToken)
        {
            return new NpgsqlProviderManifest();
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest ProviderManifest, DbCommandTree CommandTree)
        {
            NpgsqlCommand Command = new NpgsqlCommand();
            Command.CommandText = new SqlGenerator(Command).Generate(CommandTree);
            foreach (var Parameter in CommandTree.Parameters)
            {
                Command.Parameters.Add(new NpgsqlParameter(Parameter.Key, DbTypeOf(Parameter.Value)));
            }
            return CreateCommandDefinition(Command);
        }

        /// <summary>
        /// The Npgsql type for an EDM or store primitive type, so that a null value still has a type.
        /// </summary>
        internal static NpgsqlDbType DbTypeOf(TypeUsage Type)
        {
            switch (((PrimitiveType)Type.EdmType).PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Boolean: return NpgsqlDbType.Boolean;
                case PrimitiveTypeKind.Int32: return NpgsqlDbType.Integer;
                case PrimitiveTypeKind.Double: return NpgsqlDbType.Double;
                case PrimitiveTypeKind.Decimal: return NpgsqlDbType.Numeric;
                case PrimitiveTypeKind.String: return NpgsqlDbType.Text;
                case PrimitiveTypeKind.DateTime: return NpgsqlDbType.Timestamp;
                case PrimitiveTypeKind.Time: return NpgsqlDbType.Interval;
                default: throw new NotSupportedException("No Npgsql type for " + Type.EdmType.Name);
            }
        }

        /// <summary>
        /// The PostgreSQL type name for casts and typed nulls.
        /// </summary>
        internal static string StoreTypeOf(TypeUsage Type)
        {
            switch (DbTypeOf(Type))
            {
                case NpgsqlDbType.Boolean: return "bool";
                case NpgsqlDbType.Integer: return "int4";
                case NpgsqlDbType.Double: return "float8";
                case NpgsqlDbType.Numeric: return "numeric";
                case NpgsqlDbType.Text: return "text";
                case NpgsqlDbType.Timestamp: return "timestamp";
                default: return "interval";
            }
        }
    }
}
