/*
 * Looks up tournament enrollments, each method on its own disposed Connection, and rethrows
 * failures as an Exception carrying ExceptionTreatment's message.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class EnrolledPlayersDAO : GenericDAO<EnrolledPlayers, int>
    {
        public static EnrolledPlayers FindPlayerEnrolled(int IdPerson, int IdTournament)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // Returns null when the person has no enrollment in that tournament.
                    return Connection.DbSetEnrolledPlayers.Where(x => x.IdPerson == IdPerson && x.IdTournament == IdTournament).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        public static List<EnrolledPlayers> FindLastEnrollments(int IdOwner)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // The owner filter runs in the database. After the first ToList the rest runs
                    // in memory: it keeps tournaments whose end date is today or later and puts
                    // the newest enrollment first. For example, a tournament that ended yesterday
                    // is dropped. Tournament, its Facility and Person are loaded for the caller.
                    return Connection.DbSetEnrolledPlayers.Include("Tournament.Facility").Include("Person").Where(
                        x => x.Tournament.IdOwner == IdOwner).ToList().Where(x => x.Tournament.EndDate.Date >= DateTime.Now.Date).OrderByDescending(x => x.EnrollmentDate)
                        .ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
