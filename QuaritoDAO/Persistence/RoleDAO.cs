/*
 * Resolves a user's role assignments from their email, loading each assignment's Role. Failures
 * are rethrown carrying only the original message.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;

namespace QuaritoDAO.Persistence
{
    public class RoleDAO : GenericDAO<Role, int>
    {
        public static List<UserRole> FindUserRoles(string Email)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // An email with no user has no roles.
                    User User = Connection.DbSetUser.FirstOrDefault(x => x.Email.Equals(Email));
                    if (User == null)
                    {
                        return new List<UserRole>();
                    }
                    // Uses the id found above, so two queries run on the same connection. A user
                    // with no roles gets an empty list.
                    return Connection.DbSetUserRole.Include("Role").Where(x => x.IdUser == User.IdUser).ToList();
                }
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
