/*
 * Queries UserRole rows, which pair an IdUser with an IdRole, on a fresh disposed Connection per
 * call. Failures are rethrown carrying only the original message.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;

namespace QuaritoDAO.Persistence
{
    public class UserRoleDAO : GenericDAO<UserRole, int>
    {
        public static List<UserRole> GetNewRequests()
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // Keeps rows flagged IsNew, with each row's User loaded.
                    return Connection.DbSetUserRole.Include("User").Where(x => x.IsNew == true).ToList();
                }
            }
            catch(Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public static List<UserRole> FindRolesByUser(int IdUser)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // No related data is loaded, and an unknown user yields an empty list.
                    return Connection.DbSetUserRole.Where(x => x.IdUser == IdUser).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        public static UserRole GetRequestByUser(int IdUser)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // Returns the user's first row with IdRole 2, or null if there is none.
                    return Connection.DbSetUserRole.Where(x => x.IdUser == IdUser && x.IdRole == 2).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
