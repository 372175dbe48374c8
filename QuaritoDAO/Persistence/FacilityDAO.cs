/*
 * Reads facilities with their related data loaded eagerly, adding static lookups on top of the
 * generic data access base for Facility keyed by int. Each method opens and disposes its own
 * Connection, so returned entities are detached and carry only the navigation paths named in
 * Include.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class FacilityDAO : GenericDAO<Facility, int>
    {
        /// <summary>
        /// IdUser 0 returns every facility; any other value keeps those whose Owner equals it. The
        /// Address with its City and State, plus Pictures, load in the same query.
        /// </summary>
        public static List<Facility> FindAllComplete(int IdUser = 0)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    if (IdUser != 0)
                    {
                        return entities.DbSetFacility.Include("Address.City.State").Include("Pictures").Where(x => x.Owner == IdUser).ToList();
                    }
                    return entities.DbSetFacility.Include("Address.City.State").Include("Pictures").ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        /// <summary>
        /// Returns the facility with its address chain and pictures, or null when no row has that
        /// IdFacility.
        /// </summary>
        public static Facility FindByKeyComplete(int IdFacility)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    return entities.DbSetFacility.Include("Address.City.State").Include("Pictures").Where(x => x.IdFacility == IdFacility).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        /// <summary>
        /// Returns the facility of the tournament with this id, reached through the Facility
        /// navigation property, or null when no tournament matches.
        /// </summary>
        public static Facility FindByTournament(int IdTournament)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    return entities.DbSetTournament.Include("Tournament.Facility.Address").Where(x => x.IdTournament == IdTournament).Select(x => x.Facility).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
