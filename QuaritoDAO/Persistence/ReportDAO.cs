/*
 * Builds report lists of users, facilities and tournaments from optional filters, each query on
 * its own disposed Connection. A filter value of 0 or a null date turns that filter off. Related
 * data the report shows is loaded with Include. Failures come back as a new Exception with
 * ExceptionTreatment's message.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using QuaritoDAO.Entity;

namespace QuaritoDAO.Persistence
{
    public class ReportDAO
    {
        public static List<User> ReportUsers(DateTime? StartDate, DateTime? EndDate, int UserType)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // UserType selects roles: 0 and 1 both mean any role except IdRole 1, and any
                    // other value means exactly that role. A user is kept when at least one of
                    // their roles matches, and all of their roles are still loaded.
                    if (StartDate != null && EndDate != null)
                    {
                        return Connection.DbSetUser.Include("Person.Address.City.State").Include("UserRoles").Where(
                            x => x.UserRoles.Where(a => (UserType != 0 ? (UserType == 1 ? a.IdRole != 1 : a.IdRole == UserType) : a.IdRole != 1) && a.RequisitionDate >= StartDate && a.RequisitionDate <= EndDate).FirstOrDefault() != null
                            ).ToList();
                    }
                    else if (StartDate != null)
                    {
                        // With only a start date, the range runs up to the current time. For
                        // example, StartDate set alone with UserType 2 keeps users who have a role
                        // 2 requested since then.
                        return Connection.DbSetUser.Include("Person.Address.City.State").Include("UserRoles").Where(
                            x => x.UserRoles.Where(a => (UserType != 0 ? (UserType == 1 ? a.IdRole != 1 : a.IdRole == UserType) : a.IdRole != 1) && a.RequisitionDate >= StartDate && a.RequisitionDate <= DateTime.Now).FirstOrDefault() != null
                            ).ToList();
                    }

                    // Reached with no dates, or with only EndDate, which is then ignored, so no
                    // date filter applies here.
                    return Connection.DbSetUser.Include("Person.Address.City.State").Include("UserRoles").Where(
                            x => x.UserRoles.Where(a => a.IdRole != 1 && (UserType > 1 ? a.IdRole == UserType : true)).FirstOrDefault() != null
                            ).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(Utils.ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        public static List<Facility> ReportFacilities(int Owner, int State, int City)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // Owner, City and State each filter only when non-zero, so (0, 0, 0) returns
                    // every facility.
                    return Connection.DbSetFacility.Include("Address.City.State").Where(
                        x => (Owner != 0 ? x.Owner == Owner : true) && (City != 0 ? x.Address.City.IdCity == City : true) && (State != 0 ? x.Address.City.IdState == State : true)).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(Utils.ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        public static List<Tournament> ReportTournaments(int Owner, DateTime? StartDate, DateTime? EndDate)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // Both dates bound the tournament's StartDate, so this selects tournaments
                    // that start within the range.
                    return Connection.DbSetTournament.Include("Facility").Include("EnrolledPlayers").Where(
                        x => (Owner != 0 ? x.IdOwner == Owner : true) && (StartDate != null ? x.StartDate >= StartDate : true) && (EndDate != null ? x.StartDate <= EndDate : true)).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(Utils.ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        public static List<User> ReportPremiumUsers(int Year)
        {
            try
            {
                using(Connection Connection = new Connection())
                {
                    // Every user, with roles and person, is read into memory before filtering.
                    // Kept are users with a role 2 requested in Year and no role 1 at all.
                    return Connection.DbSetUser.Include("UserRoles").Include("Person").ToList().Where(
                            x => x.UserRoles.Where(
                            a => a.IdRole == 2 && a.RequisitionDate.Date.Year == Year).FirstOrDefault() != null
                            ).Where(x => 
                                x.UserRoles.Where(a => a.IdRole == 1).FirstOrDefault() == null
                            ).ToList();
                }
            }
            catch(Exception ex)
            {
                throw new Exception(Utils.ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
