/*
 * Adds a lookup that returns one City together with its State, so callers can read the state after
 * the connection closes. Returns null for an unknown id and rethrows any failure with
 * ExceptionTreatment details.
 */
using System;
using System.Data.Entity;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class CityDAO : GenericDAO<City, int>
    {
        public static City FindByKeyComplete(int IdCity)
        {
            try
            {
                using (var db = new Connection())
                {
                    // The string form of Include names the navigation property "State", which is
                    // loaded in the same query.
                    return db.DbSetCity.Include("State").Where(x => x.IdCity == IdCity).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
