/*
 * Builds string-to-string lookup dictionaries for selection lists of states, cities, users, hands,
 * category classes, facilities, years, tournaments and two fixed option sets. Keys are entity ids
 * rendered as text. Each database-backed method opens its own Connection in a using block, queries
 * one entity set and builds the dictionary before the context is disposed, so calls share no
 * state. Every failure, including a duplicate key in ToDictionary, leaves as a new plain Exception
 * whose message comes from ExceptionTreatment.GetExceptionDetails, with the original not attached
 * as InnerException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class ComboEntitiesDAO
    {
        public static Dictionary<string, string> ReturnDictionaryStates()
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    List<State> listState = new List<State>();
                    // Sorting by NameState runs in the database, and ToList ends the query, so the
                    // projection into new State objects carrying only IdState and Uf runs in
                    // memory. The value returned is Uf, even though the order follows the name.
                    listState.AddRange(entities.DbSetState.OrderBy(c => c.NameState).ToList().Select(a =>
                    {
                        return new State
                        {
                            IdState = a.IdState,
                            Uf = a.Uf
                        };
                    }));

                    return listState.ToDictionary(a => a.IdState.ToString(), a => a.Uf);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        /// <summary>
        /// Returns the cities of one state, keyed by IdCity as text with NameCity as the value; an
        /// IdState with no cities gives an empty dictionary, not an error.
        /// </summary>
        public static Dictionary<string, string> ReturnDictionaryCities(int IdState)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    List<City> listCity = new List<City>();
                    // The state filter and the name sort run as SQL; only IdCity and NameCity
                    // survive the in-memory projection.
                    listCity.AddRange(entities.DbSetCity.Where(x => x.IdState == IdState).OrderBy(c => c.NameCity).ToList().Select(a =>
                    {
                        return new City
                        {
                            IdCity = a.IdCity,
                            NameCity = a.NameCity
                        };
                    }));

                    return listCity.ToDictionary(a => a.IdCity.ToString(), a => a.NameCity);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        /// <summary>
        /// Lists users holding an active, non-new role with IdRole 2, keyed by the person's id and
        /// valued by FullName. IdUser 0 means no extra filter; any other value keeps only the user
        /// whose Person.IdPerson equals it.
        /// </summary>
        public static Dictionary<string, string> ReturnDictionaryUsers(int IdUser = 0)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    List<User> listUser = new List<User>();

                    // Person and UserRoles must be named in Include because lazy loading is off in
                    // Connection; the role test runs in SQL as an existence check on UserRoles.
                    List<User> list = entities.DbSetUser.Include("Person").Include("UserRoles").Where(x => x.UserRoles.Where(a => a.IdRole == 2 && a.Status && !a.IsNew).FirstOrDefault() != null).OrderBy(c => c.Person.FirstName).ToList();

                    // This filter runs in memory after the whole role-filtered list is loaded, and
                    // it compares against Person.IdPerson, not the user's own id.
                    if (IdUser != 0)
                    {
                        list = list.Where(x => x.Person.IdPerson == IdUser).ToList();
                    }

                    listUser.AddRange(list.Select(b =>
                    {
                        // The projected User holds the person's id in IdUser and the full name in
                        // FirstName, so the key and value read below both come from Person.
                        return new User
                        {
                            IdUser = b.Person.IdPerson,
                            Person = new Person
                            {
                                FirstName = b.Person.FullName
                            }
                        };
                    }));

                    // Two users sharing one Person would give the same key, making ToDictionary
                    // throw an ArgumentException that the catch rewraps.
                    return listUser.ToDictionary(a => a.IdUser.ToString(), a => a.Person.FirstName);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        public static Dictionary<string, string> ReturnDictionaryHand()
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    List<Hand> listHand = new List<Hand>();
                    listHand.AddRange(entities.DbSetHand.OrderBy(c => c.Description).ToList().Select(a =>
                    {
                        return new Hand
                        {
                            IdHand = a.IdHand,
                            Description = a.Description
                        };
                    }));

                    return listHand.ToDictionary(a => a.IdHand.ToString(), a => a.Description);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        public static Dictionary<string, string> ReturnDictionaryCategoryClass()
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    List<CategoryClass> listCategoryClass = new List<CategoryClass>();
                    // Rows are sorted by the Class text, which is also the value.
                    listCategoryClass.AddRange(entities.DbSetCategoryClass.OrderBy(c => c.Class).ToList().Select(a =>
                    {
                        return new CategoryClass
                        {
                            IdCategoryClass = a.IdCategoryClass,
                            Class = a.Class
                        };
                    }));

                    return listCategoryClass.ToDictionary(a => a.IdCategoryClass.ToString(), a => a.Class);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        /// <summary>
        /// Fixed options with no database access, inserted in the order "2", "3", "1".
        /// </summary>
        public static Dictionary<string, string> ReturnDictionaryUserType()
        {
            try
            {
                return new Dictionary<string, string>
                {
                    { "2", "Premium" },
                    { "3", "Básico" },
                    { "1", "Todos" }
                };
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        /// <summary>
        /// Active facilities (Status true), keyed by IdFacility as text and returned without
        /// ordering. Owner 0 returns those of every owner; any other value keeps only facilities
        /// whose Owner matches.
        /// </summary>
        public static Dictionary<string, string> ReturnDictionaryFacilities(int Owner = 0)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    List<Facility> list = new List<Facility>();

                    if (Owner != 0)
                    {
                        list.AddRange(entities.DbSetFacility.Where(x => x.Status && x.Owner == Owner));
                    }
                    else
                    {
                        list.AddRange(entities.DbSetFacility.Where(x => x.Status));
                    }

                    return list.ToDictionary(a => a.IdFacility.ToString(), a => a.NameFacility);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        /// <summary>
        /// Yields every year from 2000 through the current local year, as both key and value.
        /// </summary>
        public static Dictionary<string, string> ReturnDictionaryYears()
        {
            try
            {
                int MinYear = 2000;
                DateTime Current = DateTime.Now;
                // Range takes a start and a count, and the count Current.Year - 1999 makes the
                // last value Current.Year. For a year Y, this gives Y - 1999 entries running from
                // 2000 to Y.
                return Enumerable.Range(MinYear, Current.Year - (MinYear - 1)).ToList().ToDictionary(x => x.ToString(), a => a.ToString());
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        /// <summary>
        /// Lists the tournaments of one owner that are both active (Status) and over (Over),
        /// labelled with the name and start year.
        /// </summary>
        public static Dictionary<string, string> ReturnDictionaryTournaments(int Owner)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    // ToDictionary enumerates the filtered query, so the label is composed in
                    // memory after the SQL filter; a NameTournament of "Open" starting in year Y
                    // gives "Open - Y".
                    return entities.DbSetTournament.Where(x => x.Status && x.IdOwner == Owner && x.Over).ToDictionary(a => a.IdTournament.ToString(), a => a.NameTournament + " - " + a.StartDate.Date.Year);

                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        /// <summary>
        /// Fixed subject options keyed "1" to "4", built without touching the database.
        /// </summary>
        public static Dictionary<string, string> ReturnDictionarySubjects()
        {
            try
            {
                return new Dictionary<string, string>
                {
                    { "1", "Informação" },
                    { "2", "Reclamação" },
                    { "3", "Sugestão" },
                    { "4", "Suporte" }
                };
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
