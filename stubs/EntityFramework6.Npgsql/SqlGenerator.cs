// Stand-in for the EntityFramework6.Npgsql package, which no registry here serves: turns the
// command trees that Entity Framework 6 hands to a provider into PostgreSQL SQL. Each relational
// node becomes a parenthesised subquery with its own alias, and keeps a map from the property path
// of its rows (such as "Extent1.idUser") to the column that holds it. Every value, constants
// included, goes in as a parameter of the command.
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Linq;

namespace Npgsql
{
    internal class SqlGenerator
    {
        /// <summary>
        /// A relational node: the text that stands in a FROM clause, and its columns as pairs of
        /// property path and column name, in the order of its row type.
        /// </summary>
        private class Node
        {
            public string From;
            public List<KeyValuePair<string, string>> Columns = new List<KeyValuePair<string, string>>();
        }

        private class Bound
        {
            public string Alias;
            public Node Node;
        }

        private readonly NpgsqlCommand Command;
        private readonly List<KeyValuePair<string, Bound>> Scope = new List<KeyValuePair<string, Bound>>();
        private int AliasCount;
        private int ColumnCount;

        public SqlGenerator(NpgsqlCommand Command)
        {
            this.Command = Command;
        }

        public string Generate(DbCommandTree Tree)
        {
            if (Tree is DbQueryCommandTree)
            {
                Node Result = Relation(((DbQueryCommandTree)Tree).Query);
                if (Result.From.StartsWith("(SELECT "))
                {
                    return Result.From.Substring(1, Result.From.Length - 2);
                }
                return "SELECT * FROM " + Result.From;
            }
            if (Tree is DbInsertCommandTree)
            {
                DbInsertCommandTree Insert = (DbInsertCommandTree)Tree;
                string Alias = Push(Insert.Target);
                string Sql = "INSERT INTO " + LastFrom + " AS " + Alias + " ("
                    + string.Join(", ", Insert.SetClauses.Cast<DbSetClause>().Select(x => Quote(((DbPropertyExpression)x.Property).Property.Name)))
                    + ") VALUES (" + string.Join(", ", Insert.SetClauses.Cast<DbSetClause>().Select(x => Scalar(x.Value))) + ")"
                    + Returning(Insert.Returning);
                Pop(1);
                return Sql;
            }
            if (Tree is DbUpdateCommandTree)
            {
                DbUpdateCommandTree Update = (DbUpdateCommandTree)Tree;
                string Alias = Push(Update.Target);
                string Sql = "UPDATE " + LastFrom + " AS " + Alias + " SET "
                    + string.Join(", ", Update.SetClauses.Cast<DbSetClause>().Select(x => Quote(((DbPropertyExpression)x.Property).Property.Name) + " = " + Scalar(x.Value)))
                    + " WHERE " + Scalar(Update.Predicate) + Returning(Update.Returning);
                Pop(1);
                return Sql;
            }
            if (Tree is DbDeleteCommandTree)
            {
                DbDeleteCommandTree Delete = (DbDeleteCommandTree)Tree;
                string Alias = Push(Delete.Target);
                string Sql = "DELETE FROM " + LastFrom + " AS " + Alias + " WHERE " + Scalar(Delete.Predicate);
                Pop(1);
                return Sql;
            }
            throw new NotSupportedException("Command tree " + Tree.CommandTreeKind);
        }

        private string Returning(DbExpression Returning)
        {
            if (Returning == null)
            {
                return "";
            }
            DbNewInstanceExpression Row = (DbNewInstanceExpression)Returning;
            RowType Type = (RowType)Row.ResultType.EdmType;
            return " RETURNING " + string.Join(", ", Row.Arguments.Select((x, i) => Scalar(x) + " AS " + Quote(Type.Properties[i].Name)));
        }

        private Node Relation(DbExpression Expression)
        {
            // Relational kinds not listed here, such as Skip, Except, Intersect or a cross or full
            // outer join, throw NotSupportedException in this stub. The package's generator
            // translates them, with Skip becoming OFFSET.
            switch (Expression.ExpressionKind)
            {
                case DbExpressionKind.Scan:
                {
                    EntitySetBase Set = ((DbScanExpression)Expression).Target;
                    Node Table = new Node { From = Quote(Set.Schema ?? "dbo") + "." + Quote(Set.Table ?? Set.Name) };
                    foreach (EdmMember Property in Set.ElementType.Members)
                    {
                        Table.Columns.Add(new KeyValuePair<string, string>(Property.Name, Property.Name));
                    }
                    return Table;
                }
                case DbExpressionKind.Filter:
                {
                    DbFilterExpression Filter = (DbFilterExpression)Expression;
                    return Wrap(Filter.Input, () => "WHERE " + Scalar(Filter.Predicate));
                }
                case DbExpressionKind.Sort:
                {
                    DbSortExpression Sort = (DbSortExpression)Expression;
                    return Wrap(Sort.Input, () => "ORDER BY " + string.Join(", ", Sort.SortOrder.Select(x =>
                        Scalar(x.Expression) + (x.Ascending ? " ASC NULLS FIRST" : " DESC NULLS LAST"))));
                }
                case DbExpressionKind.Limit:
                {
                    DbLimitExpression Limit = (DbLimitExpression)Expression;
                    if (Limit.WithTies)
                    {
                        throw new NotSupportedException("Limit with ties");
                    }
                    Node Input = Relation(Limit.Argument);
                    return new Node { From = "(SELECT * FROM " + Input.From + " AS " + NewAlias() + " LIMIT " + Scalar(Limit.Limit) + ")", Columns = Input.Columns };
                }
                case DbExpressionKind.Distinct:
                {
                    Node Input = Relation(((DbDistinctExpression)Expression).Argument);
                    return new Node { From = "(SELECT DISTINCT * FROM " + Input.From + " AS " + NewAlias() + ")", Columns = Input.Columns };
                }
                case DbExpressionKind.Project:
                {
                    DbProjectExpression Project = (DbProjectExpression)Expression;
                    string Alias = Push(Project.Input);
                    string From = LastFrom;
                    Node Result = new Node();
                    List<string> Select = new List<string>();
                    Flatten(Project.Projection, "", Select, Result);
                    Pop(1);
                    Result.From = "(SELECT " + string.Join(", ", Select) + " FROM " + From + " AS " + Alias + ")";
                    return Result;
                }
                case DbExpressionKind.InnerJoin:
                case DbExpressionKind.LeftOuterJoin:
                {
                    DbJoinExpression Join = (DbJoinExpression)Expression;
                    string Left = Push(Join.Left);
                    string LeftFrom = LastFrom;
                    string Right = Push(Join.Right);
                    string RightFrom = LastFrom;
                    string Condition = Scalar(Join.JoinCondition);
                    string Kind = Expression.ExpressionKind == DbExpressionKind.InnerJoin ? " INNER JOIN " : " LEFT JOIN ";
                    return Combine(2, LeftFrom + " AS " + Left + Kind + RightFrom + " AS " + Right + " ON " + Condition);
                }
                case DbExpressionKind.CrossApply:
                case DbExpressionKind.OuterApply:
                {
                    DbApplyExpression Apply = (DbApplyExpression)Expression;
                    string Input = Push(Apply.Input);
                    string InputFrom = LastFrom;
                    string Applied = Push(Apply.Apply);
                    string From = InputFrom + " AS " + Input + (Expression.ExpressionKind == DbExpressionKind.CrossApply ? " CROSS JOIN LATERAL " : " LEFT JOIN LATERAL ")
                        + LastFrom + " AS " + Applied + (Expression.ExpressionKind == DbExpressionKind.CrossApply ? "" : " ON TRUE");
                    return Combine(2, From);
                }
                case DbExpressionKind.UnionAll:
                {
                    DbUnionAllExpression Union = (DbUnionAllExpression)Expression;
                    Node Left = Relation(Union.Left);
                    Node Right = Relation(Union.Right);
                    string LeftAlias = NewAlias();
                    string RightAlias = NewAlias();
                    Node Result = new Node();
                    List<string> LeftSelect = new List<string>();
                    List<string> RightSelect = new List<string>();
                    for (int i = 0; i < Left.Columns.Count; i++)
                    {
                        string Name = NewColumn();
                        Result.Columns.Add(new KeyValuePair<string, string>(Left.Columns[i].Key, Name));
                        LeftSelect.Add(LeftAlias + "." + Quote(Left.Columns[i].Value) + " AS " + Quote(Name));
                        RightSelect.Add(RightAlias + "." + Quote(Right.Columns[i].Value));
                    }
                    Result.From = "(SELECT " + string.Join(", ", LeftSelect) + " FROM " + Left.From + " AS " + LeftAlias
                        + " UNION ALL SELECT " + string.Join(", ", RightSelect) + " FROM " + Right.From + " AS " + RightAlias + ")";
                    return Result;
                }
                case DbExpressionKind.GroupBy:
                {
                    DbGroupByExpression Group = (DbGroupByExpression)Expression;
                    Node Input = Relation(Group.Input.Expression);
                    string Alias = NewAlias();
                    Bound Binding = new Bound { Alias = Alias, Node = Input };
                    Scope.Add(new KeyValuePair<string, Bound>(Group.Input.VariableName, Binding));
                    Scope.Add(new KeyValuePair<string, Bound>(Group.Input.GroupVariableName, Binding));
                    RowType Type = (RowType)((CollectionType)Group.ResultType.EdmType).TypeUsage.EdmType;
                    Node Result = new Node();
                    List<string> Select = new List<string>();
                    for (int i = 0; i < Group.Keys.Count; i++)
                    {
                        Flatten(Group.Keys[i], Type.Properties[i].Name, Select, Result);
                    }
                    for (int i = 0; i < Group.Aggregates.Count; i++)
                    {
                        Flatten(null, Type.Properties[Group.Keys.Count + i].Name, Select, Result, Aggregate(Group.Aggregates[i]));
                    }
                    Pop(2);
                    Result.From = "(SELECT " + string.Join(", ", Select) + " FROM " + Input.From + " AS " + Alias
                        + (Group.Keys.Count > 0 ? " GROUP BY " + string.Join(", ", Enumerable.Range(1, Group.Keys.Count)) : "") + ")";
                    return Result;
                }
                default:
                    throw new NotSupportedException("Relational expression " + Expression.ExpressionKind);
            }
        }

        private string LastFrom
        {
            get { return Scope.Last().Value.Node.From; }
        }

        /// <summary>
        /// A node over one input that keeps the input's columns, such as a filter or a sort.
        /// </summary>
        private Node Wrap(DbExpressionBinding Input, Func<string> Clause)
        {
            string Alias = Push(Input);
            Node Inner = Scope.Last().Value.Node;
            string Text = Clause();
            Pop(1);
            return new Node { From = "(SELECT * FROM " + Inner.From + " AS " + Alias + " " + Text + ")", Columns = Inner.Columns };
        }

        /// <summary>
        /// The node of a join or an apply over the last Count bindings: its rows hold each input
        /// under the input's variable name.
        /// </summary>
        private Node Combine(int Count, string From)
        {
            Node Result = new Node();
            List<string> Select = new List<string>();
            foreach (var Input in Scope.Skip(Scope.Count - Count))
            {
                foreach (var Column in Input.Value.Node.Columns)
                {
                    string Name = NewColumn();
                    Result.Columns.Add(new KeyValuePair<string, string>(Column.Key == "" ? Input.Key : Input.Key + "." + Column.Key, Name));
                    Select.Add(Input.Value.Alias + "." + Quote(Column.Value) + " AS " + Quote(Name));
                }
            }
            Pop(Count);
            Result.From = "(SELECT " + string.Join(", ", Select) + " FROM " + From + ")";
            return Result;
        }

        /// <summary>
        /// Adds the columns of a projected value under Path: a row is taken apart property by
        /// property, a reference to a structured value brings all its columns, and a scalar is one
        /// column. Sql, when given, is the text of a scalar column.
        /// </summary>
        private void Flatten(DbExpression Value, string Path, List<string> Select, Node Result, string Sql = null)
        {
            if (Sql == null && Value is DbNewInstanceExpression && Value.ResultType.EdmType is RowType)
            {
                DbNewInstanceExpression Row = (DbNewInstanceExpression)Value;
                RowType Type = (RowType)Row.ResultType.EdmType;
                for (int i = 0; i < Row.Arguments.Count; i++)
                {
                    Flatten(Row.Arguments[i], Path == "" ? Type.Properties[i].Name : Path + "." + Type.Properties[i].Name, Select, Result);
                }
                return;
            }
            if (Sql == null && Value.ResultType.EdmType is StructuralType)
            {
                Bound Binding;
                string Prefix = PathOf(Value, out Binding);
                foreach (var Column in Binding.Node.Columns.Where(x => Prefix == "" || x.Key == Prefix || x.Key.StartsWith(Prefix + ".")))
                {
                    string Rest = Column.Key.Substring(Prefix.Length).TrimStart('.');
                    string Name = NewColumn();
                    Result.Columns.Add(new KeyValuePair<string, string>(Path == "" ? Rest : Rest == "" ? Path : Path + "." + Rest, Name));
                    Select.Add(Binding.Alias + "." + Quote(Column.Value) + " AS " + Quote(Name));
                }
                return;
            }
            string Column0 = NewColumn();
            Result.Columns.Add(new KeyValuePair<string, string>(Path, Column0));
            Select.Add((Sql ?? Scalar(Value)) + " AS " + Quote(Column0));
        }

        private string Aggregate(DbAggregate Aggregate)
        {
            DbFunctionAggregate Function = Aggregate as DbFunctionAggregate;
            if (Function == null || Function.Function.NamespaceName != "Edm")
            {
                throw new NotSupportedException("Aggregate " + Aggregate.GetType().Name);
            }
            string Name = Function.Function.Name == "BigCount" ? "count" : Function.Function.Name.ToLowerInvariant();
            return "CAST(" + Name + "(" + (Function.Distinct ? "DISTINCT " : "") + string.Join(", ", Function.Arguments.Select(Scalar)) + ") AS "
                + NpgsqlServices.StoreTypeOf(Aggregate.ResultType) + ")";
        }

        private string Scalar(DbExpression Expression)
        {
            // Arithmetic such as Plus, Minus, Multiply, Divide and Modulo reaches the default case
            // and throws here. The package translates these to PostgreSQL operators.
            switch (Expression.ExpressionKind)
            {
                case DbExpressionKind.Constant:
                {
                    NpgsqlParameter Parameter = new NpgsqlParameter("k" + Command.Parameters.Count, NpgsqlServices.DbTypeOf(Expression.ResultType));
                    Parameter.Value = ((DbConstantExpression)Expression).Value;
                    Command.Parameters.Add(Parameter);
                    return "@" + Parameter.ParameterName;
                }
                case DbExpressionKind.ParameterReference:
                    return "@" + ((DbParameterReferenceExpression)Expression).ParameterName;
                case DbExpressionKind.Null:
                    return "CAST(NULL AS " + NpgsqlServices.StoreTypeOf(Expression.ResultType) + ")";
                case DbExpressionKind.Property:
                case DbExpressionKind.VariableReference:
                {
                    Bound Binding;
                    string Path = PathOf(Expression, out Binding);
                    foreach (var Column in Binding.Node.Columns)
                    {
                        if (Column.Key == Path)
                        {
                            return Binding.Alias + "." + Quote(Column.Value);
                        }
                    }
                    throw new InvalidOperationException("No column for " + Path);
                }
                case DbExpressionKind.Equals:
                case DbExpressionKind.NotEquals:
                case DbExpressionKind.LessThan:
                case DbExpressionKind.LessThanOrEquals:
                case DbExpressionKind.GreaterThan:
                case DbExpressionKind.GreaterThanOrEquals:
                case DbExpressionKind.And:
                case DbExpressionKind.Or:
                {
                    DbBinaryExpression Binary = (DbBinaryExpression)Expression;
                    return "(" + Scalar(Binary.Left) + " " + Operators[Expression.ExpressionKind] + " " + Scalar(Binary.Right) + ")";
                }
                case DbExpressionKind.Not:
                    return "(NOT " + Scalar(((DbNotExpression)Expression).Argument) + ")";
                case DbExpressionKind.IsNull:
                    return "(" + Scalar(((DbIsNullExpression)Expression).Argument) + " IS NULL)";
                case DbExpressionKind.Like:
                {
                    DbLikeExpression Like = (DbLikeExpression)Expression;
                    return "(" + Scalar(Like.Argument) + " LIKE " + Scalar(Like.Pattern)
                        + (Like.Escape.ExpressionKind == DbExpressionKind.Null ? "" : " ESCAPE " + Scalar(Like.Escape)) + ")";
                }
                case DbExpressionKind.Case:
                {
                    DbCaseExpression Case = (DbCaseExpression)Expression;
                    return "CASE" + string.Concat(Case.When.Select((x, i) => " WHEN " + Scalar(x) + " THEN " + Scalar(Case.Then[i])))
                        + " ELSE " + Scalar(Case.Else) + " END";
                }
                case DbExpressionKind.Cast:
                    return "CAST(" + Scalar(((DbCastExpression)Expression).Argument) + " AS " + NpgsqlServices.StoreTypeOf(Expression.ResultType) + ")";
                case DbExpressionKind.IsEmpty:
                    return "(NOT EXISTS (SELECT 1 FROM " + Relation(((DbIsEmptyExpression)Expression).Argument).From + " AS " + NewAlias() + "))";
                case DbExpressionKind.Element:
                {
                    Node Input = Relation(((DbElementExpression)Expression).Argument);
                    return "(SELECT " + Quote(Input.Columns.Single().Value) + " FROM " + Input.From + " AS " + NewAlias() + ")";
                }
                case DbExpressionKind.Function:
                    return Function((DbFunctionExpression)Expression);
                default:
                    throw new NotSupportedException("Expression " + Expression.ExpressionKind);
            }
        }

        private string Function(DbFunctionExpression Expression)
        {
            List<string> Arguments = Expression.Arguments.Select(Scalar).ToList();
            if (Expression.Function.NamespaceName == "Edm")
            {
                // Only Concat and CurrentDateTime are translated here; any other canonical
                // function, such as Length, Substring or ToUpper, throws. The package maps these
                // to PostgreSQL functions.
                switch (Expression.Function.Name)
                {
                    case "Concat": return "(" + Arguments[0] + " || " + Arguments[1] + ")";
                    case "CurrentDateTime": return "LOCALTIMESTAMP";
                }
            }
            throw new NotSupportedException("Function " + Expression.Function.FullName);
        }

        private static readonly Dictionary<DbExpressionKind, string> Operators = new Dictionary<DbExpressionKind, string>
        {
            { DbExpressionKind.Equals, "=" }, { DbExpressionKind.NotEquals, "<>" },
            { DbExpressionKind.LessThan, "<" }, { DbExpressionKind.LessThanOrEquals, "<=" },
            { DbExpressionKind.GreaterThan, ">" }, { DbExpressionKind.GreaterThanOrEquals, ">=" },
            { DbExpressionKind.And, "AND" }, { DbExpressionKind.Or, "OR" }
        };

        /// <summary>
        /// The property path of a reference such as Join1.Extent1.idUser, and the binding of its
        /// variable.
        /// </summary>
        private string PathOf(DbExpression Expression, out Bound Binding)
        {
            if (Expression is DbVariableReferenceExpression)
            {
                string Name = ((DbVariableReferenceExpression)Expression).VariableName;
                Binding = Scope.Last(x => x.Key == Name).Value;
                return "";
            }
            if (Expression is DbPropertyExpression)
            {
                DbPropertyExpression Property = (DbPropertyExpression)Expression;
                string Path = PathOf(Property.Instance, out Binding);
                return Path == "" ? Property.Property.Name : Path + "." + Property.Property.Name;
            }
            throw new NotSupportedException("Reference through " + Expression.ExpressionKind);
        }

        /// <summary>
        /// Builds the node of a binding and puts its variable in scope; returns the alias.
        /// </summary>
        private string Push(DbExpressionBinding Binding)
        {
            Node Input = Relation(Binding.Expression);
            string Alias = NewAlias();
            Scope.Add(new KeyValuePair<string, Bound>(Binding.VariableName, new Bound { Alias = Alias, Node = Input }));
            return Alias;
        }

        private void Pop(int Count)
        {
            Scope.RemoveRange(Scope.Count - Count, Count);
        }

        private string NewAlias()
        {
            return "t" + AliasCount++;
        }

        private string NewColumn()
        {
            return "c" + ColumnCount++;
        }

        private static string Quote(string Name)
        {
            return "\"" + Name.Replace("\"", "\"\"") + "\"";
        }
    }
}
