/*
 * Reads messages together with the linked user and that user's person record, each call on its own
 * short-lived Connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class MessageDAO : GenericDAO<Message, int>
    {
        public static Message FindByKeyComplete(int IdMessage)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    // Returns the message with User.Person loaded, or null when no row has that
                    // IdMessage.
                    return entities.DbSetMessage.Include("User.Person").Where(x => x.IdMessage == IdMessage).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        /// <summary>
        /// Loads every message with User.Person, then keeps in memory only those whose Date falls
        /// on today's local date. The whole table is therefore read on each call.
        /// </summary>
        public static List<Message> GetMessages()
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    return entities.DbSetMessage.Include("User.Person").ToList().Where(x => x.Date.Date == DateTime.Now.Date).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
