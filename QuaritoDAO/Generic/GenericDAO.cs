/*
 * Gives static insert, update, delete and lookup operations for any entity type T whose key has
 * type K. Each call opens its own Connection and disposes it before returning, so entities pass
 * between calls detached and no context is shared. Writes attach the passed object, set its state
 * and save at once. Every failure is rethrown with text from
 * ExceptionTreatment.GetExceptionDetails.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Validation;
using System.Linq;
using System.Web;
using QuaritoDAO.Persistence;
using Utils;

namespace QuaritoDAO.Generic
{
    public class GenericDAO<T, K> where T : class
    {
        public static void Insert (T Entity)
        {
            try
            {
                using (Connection ConnectionContext = new Connection())
                {
                    // Entry attaches the detached object to this new context, and marking it Added
                    // makes SaveChanges insert it; the generated identity key is then written back
                    // onto the object.
                    ConnectionContext.Entry(Entity).State = System.Data.Entity.EntityState.Added;

                    ConnectionContext.SaveChanges();
                }
            }
            catch (DbEntityValidationException e)
            {
                // A validation failure is rethrown as the same exception type, so callers can
                // still catch it apart from other errors; this catch has to stay before the
                // general one.
                throw new DbEntityValidationException(ExceptionTreatment.GetExceptionDetails(e));
            }

            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        public static void Update(T Entity)
        {
            try
            {

                using (Connection ConnectionContext = new Connection())
                {
                    // Modified marks every property as changed, so the whole row is written from
                    // the passed object, including any property the caller left unset.
                    ConnectionContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
                    ConnectionContext.SaveChanges();
                }
            }
            catch (DbEntityValidationException e)
            {
                throw new DbEntityValidationException(ExceptionTreatment.GetExceptionDetails(e));
            }

            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        public static void Delete (T Entity)
        {
            try
            {
                using(Connection ConnectionContext = new Connection())
                {
                    // Attaching the object and marking it Deleted makes SaveChanges delete the row
                    // with the object's key.
                    ConnectionContext.Entry(Entity).State = System.Data.Entity.EntityState.Deleted;
                    ConnectionContext.SaveChanges();
                }
            }
            catch (DbEntityValidationException e)
            {
                throw new DbEntityValidationException(ExceptionTreatment.GetExceptionDetails(e));
            }

            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        public static T FindByKey (K Id)
        {
            try
            {
                using(Connection ConnectionContext = new Connection())
                {
                    // Find looks up the key and returns null when no row matches.
                    return ConnectionContext.Set<T>().Find(Id);
                }
            }
            catch (DbEntityValidationException e)
            {
                throw new DbEntityValidationException(ExceptionTreatment.GetExceptionDetails(e));
            }

            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        public static List<T> FindAll()
        {
            try
            {
                using(Connection ConnectionContext = new Connection())
                {
                    // ToList loads every row before the context is disposed, and the returned
                    // objects are detached.
                    return ConnectionContext.Set<T>().ToList();
                }


            }
            catch (DbEntityValidationException e)
            {
                throw new DbEntityValidationException(ExceptionTreatment.GetExceptionDetails(e));
            }

            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

    }
}
