/*
 * Reads User records for login, lookup by email, id or invitation token, and listing; each call
 * opens its own Connection, which is disposed before returning. The methods differ mainly in how
 * deeply they eager-load Person, the Address chain, Hand and UserRoles, and FirstOrDefault yields
 * null when no row matches. Every failure is rethrown as a new Exception whose message comes from
 * ExceptionTreatment.GetExceptionDetails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class UserDAO : GenericDAO<User, int>
    {
        /// <summary>
        ///     Find the User with the given Login (Email) and Password. 
        /// </summary>
        /// <returns>
        ///     An User instance.
        /// </returns>
        public static User Autenticate(string Login, string Password)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    // Both Email and Password must equal the stored values exactly, and the
                    // Password argument is compared as given with no transformation here, so a
                    // wrong pair returns null rather than throwing.
                    return Context.DbSetUser.Include("Person").Include("UserRoles").
                    FirstOrDefault(x => (x.Email.Equals(Login) && x.Password.Equals(Password)));
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Find an User related to the Email.
        /// </summary>
        /// <returns>
        ///     An User instance.
        /// </returns>
        public static User FindByEmail(string Email)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    // Loads only Person and UserRoles; FindByEmailComplete is the variant to use
                    // when Address down to State or Hand is needed.
                    return Context.DbSetUser.Include("Person").Include("UserRoles").
                           FirstOrDefault(x => (x.Email.Equals(Email)));
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Find an User related to the Email.
        /// </summary>
        /// <returns>
        ///     An User instance.
        /// </returns>
        public static User FindByEmailComplete(string Email)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    // Same Email match as FindByEmail but with a fuller graph: Person's Address,
                    // City and State, plus Hand and UserRoles.
                    return Context.DbSetUser.Include("Person.Address.City.State").Include("Person.Hand").Include("UserRoles").
                           FirstOrDefault(x => (x.Email.Equals(Email)));
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Find an User related to the Id.
        /// </summary>
        /// <returns>
        ///     An User instance.
        /// </returns>
        public static User FindByKeyComplete(int IdUser)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    // The includes match FindByEmailComplete; only the key used for the lookup
                    // differs.
                    return Context.DbSetUser.Include("Person.Address.City.State").Include("Person.Hand").Include("UserRoles").
                        FirstOrDefault(x => (x.IdUser == IdUser));
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Find an User related to the Invitation Token.
        /// </summary>
        /// <returns>
        ///     An User instance.
        /// </returns>
        public static User FindUserByToken(string Token)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    // Loads Person but not UserRoles, unlike the email lookups.
                    return Context.DbSetUser.Include("Person").Where(x => x.Token.Equals(Token)).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        public static List<User> FindAllComplete()
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    // Keeps users who hold no UserRole with IdRole 1: the inner Where picks such a
                    // role, and the outer Contains excludes the user when it finds one.
                    return Context.DbSetUser.Include("Person.Address.City.State").Include("UserRoles").
                        Where(x => !x.UserRoles.Contains(x.UserRoles.Where(a => a.IdRole == 1).FirstOrDefault())).ToList();
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }
    }
}
