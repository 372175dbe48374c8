// Stand-in for the EntityFramework6.Npgsql package, which no registry here serves: the provider
// manifest that maps the model's EDM types to PostgreSQL store types and back.
using System;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Xml;

namespace Npgsql
{
    internal class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public NpgsqlProviderManifest()
            : base(XmlReader.Create(typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("NpgsqlProviderManifest.xml")))
        {
        }

        public override TypeUsage GetStoreType(TypeUsage EdmType)
        {
            PrimitiveTypeKind Kind = ((PrimitiveType)EdmType.EdmType).PrimitiveTypeKind;
            // Only these seven kinds map here; any other, such as Int64, Guid or Binary, throws
            // NotSupportedException. The package maps those to int8, uuid and bytea.
            switch (Kind)
            {
                case PrimitiveTypeKind.Boolean: return Store("bool");
                case PrimitiveTypeKind.Int32: return Store("int4");
                case PrimitiveTypeKind.Double: return Store("float8");
                case PrimitiveTypeKind.DateTime: return Store("timestamp");
                case PrimitiveTypeKind.Time: return Store("interval");
                case PrimitiveTypeKind.Decimal:
                    return TypeUsage.CreateDecimalTypeUsage(StoreTypeNameToStorePrimitiveType["numeric"],
                        FacetByte(EdmType, PrecisionFacetName, 18), FacetByte(EdmType, ScaleFacetName, 2));
                case PrimitiveTypeKind.String:
                    Facet MaxLength;
                    if (EdmType.Facets.TryGetValue(MaxLengthFacetName, false, out MaxLength) && !MaxLength.IsUnbounded && MaxLength.Value != null)
                    {
                        return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["varchar"], true, false, (int)MaxLength.Value);
                    }
                    return TypeUsage.CreateStringTypeUsage(StoreTypeNameToStorePrimitiveType["text"], true, false);
                default:
                    throw new NotSupportedException("No PostgreSQL type for " + Kind);
            }
        }

        public override TypeUsage GetEdmType(TypeUsage StoreType)
        {
            PrimitiveType Edm = StoreTypeNameToEdmPrimitiveType[StoreType.EdmType.Name];
            switch (StoreType.EdmType.Name)
            {
                case "numeric":
                    return TypeUsage.CreateDecimalTypeUsage(Edm, FacetByte(StoreType, PrecisionFacetName, 18), FacetByte(StoreType, ScaleFacetName, 2));
                case "varchar":
                    Facet MaxLength;
                    if (StoreType.Facets.TryGetValue(MaxLengthFacetName, false, out MaxLength) && !MaxLength.IsUnbounded && MaxLength.Value != null)
                    {
                        return TypeUsage.CreateStringTypeUsage(Edm, true, false, (int)MaxLength.Value);
                    }
                    return TypeUsage.CreateStringTypeUsage(Edm, true, false);
                case "text":
                    return TypeUsage.CreateStringTypeUsage(Edm, true, false);
                default:
                    return TypeUsage.CreateDefaultTypeUsage(Edm);
            }
        }

        protected override XmlReader GetDbInformation(string InformationType)
        {
            // Every information type throws in this stub. The package's manifest returns the store
            // schema definition and mapping XML.
            throw new NotSupportedException(InformationType);
        }

        public override bool SupportsEscapingLikeArgument(out char EscapeCharacter)
        {
            EscapeCharacter = '\\';
            return true;
        }

        public override string EscapeLikeArgument(string Argument)
        {
            return Argument.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
        }

        private TypeUsage Store(string Name)
        {
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[Name]);
        }

        private static byte FacetByte(TypeUsage Type, string Name, byte Default)
        {
            Facet Value;
            return Type.Facets.TryGetValue(Name, false, out Value) && Value.Value is byte ? (byte)Value.Value : Default;
        }
    }
}
