/*
 * Adds two static lookups beside the inherited Address access: a City by its exact name and a
 * State by its Uf value. Each call opens its own Connection for a single query and returns the
 * first match, or null when nothing matches.
 */
using System;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class AddressDAO : GenericDAO<Address, int>
    {
        public static City FindCityByName(string Name)
        {
            try
            {
                using (var db = new Connection())
                {
                    return db.DbSetCity.Where(x => x.NameCity.Equals(Name)).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // The new exception carries only the detail text from ExceptionTreatment and does
                // not keep the original as its inner exception.
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        public static State FindStateByUf(string Uf)
        {
            try
            {
                using (var db = new Connection())
                {
                    return db.DbSetState.Where(x => x.Uf.Equals(Uf)).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
