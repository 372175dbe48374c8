using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class TournamentDAO : GenericDAO<Tournament, int>
    {
        /// <summary>
        ///     Find all Tournament with the EnrolledPlayers, but without the sub-instances of Collections of EnrolledPlayers (e.g. no Person for each EnrolledPlayer)
        /// </summary>
        /// <returns>
        ///     All the Tournament instances in the table.
        /// </returns>
        public static List<Tournament> FindAllWithPlayers(int UserId = 0)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    if (UserId != 0)
                    {
                        return Context.DbSetTournament.Include("EnrolledPlayers").
                            Where(x => x.IdOwner == UserId).ToList();
                    }
                    else
                    {
                        return Context.DbSetTournament.Include("EnrolledPlayers").ToList();
                    }                    
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Find Tournament with the EnrolledPlayers and the Categories used, but without the sub-instances of Collections of EnrolledPlayers (e.g. no Person for each EnrolledPlayer)
        ///     or Categories of CategoriesInTournament (e.g. no Category for each CategoriesInTournament)
        /// </summary>
        /// <returns>
        ///     The Tournament instance with the Primary Key value.
        /// </returns>
        public static Tournament FindComplete(int IdTournament)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    return Context.DbSetTournament.Include("EnrolledPlayers").Include("Umpires").Include("CategoriesInTournament").
                        FirstOrDefault(x => x.IdTournament == IdTournament);
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Find the Tournament with the EnrolledPlayers, but without the sub-instances of Collections of EnrolledPlayers (e.g. no Person for each EnrolledPlayer)
        /// </summary>
        /// <param name="IdTournament">
        ///     The Tournament Primary Key.
        /// </param>
        /// <param name="IdOwner">
        ///     The Tournament Owner.
        /// </param>
        /// <returns>
        ///     The Tournament instance with the Primary Key value.
        /// </returns>
        public static Tournament FindByIdWithPlayers(int IdTournament, int IdOwner = 0)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    if (IdOwner != 0)
                    {
                       return Context.DbSetTournament.Include("EnrolledPlayers").
                            Where(x => x.IdTournament == IdTournament && x.IdOwner == IdOwner).FirstOrDefault();
                    }
                    else
                    {
                        return Context.DbSetTournament.Include("EnrolledPlayers").
                            Where(x => x.IdTournament == IdTournament).FirstOrDefault();
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        public static Tournament FindByIdWithPlayersAndCat(int IdTournament)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    return Context.DbSetTournament.Include("EnrolledPlayers").Include("CategoriesInTournament").
                        Where(x => x.IdTournament == IdTournament).FirstOrDefault();
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Find the Tournament with the EnrolledPlayers (with Person), Categories, Facility, Owner and the Draw of each Category
        /// </summary>
        public static Tournament FindByIdFinish(int IdTournament)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    Tournament t = Context.DbSetTournament.Include("EnrolledPlayers.Person").Include("CategoriesInTournament").Include("Facility").Include("Owner").
                        Where(x => x.IdTournament == IdTournament).FirstOrDefault();

                    t?.CategoriesInTournament.ToList().ForEach(x =>  { x.Draw = x.IdDraw != null ? DrawDAO.FindByKeyComplete((int)x.IdDraw) : null; });

                    return t;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Find the Tournaments, not over and with categories not over, in which the Umpire is assigned
        /// </summary>
        /// <param name="IdUmpire">
        ///     The Umpire Person Id.
        /// </param>
        /// <returns>
        ///     The Tournament instances with the Facility name and the Categories descriptions.
        /// </returns>
        public static List<Tournament> FindByIdUmpire(int IdUmpire)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    List<Tournament> tList = Context.DbSetTournament.Include("Umpires").Include("CategoriesInTournament").
                        Where(x => x.Umpires.Select(p => p.IdPerson).ToList().Contains(IdUmpire) &&
                        x.CategoriesInTournament.Select(c => c.Over).ToList().Contains(false) && !x.Over).ToList();

                    foreach (Tournament t in tList)
                    {
                        t.NameFacility = GenericDAO<Facility, int>.FindByKey(t.IdFacility).NameFacility;
                        t.CategoriesInTournament.ToList().ForEach(x => x.Description = CategoryDAO.GetDescript(x.IdCategory));

                        t.Umpires = null;
                        if(t.StartDate <= DateTime.Now)
                        {
                            t.Started = true;
                        }
                        else
                        {
                            t.Started = false;
                        }
                    }
                    return tList;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        public static List<Tournament> FindActiveTournaments()
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    DateTime Today = DateTime.Now.Date;
                    return Context.DbSetTournament.Where(x => x.EnrollmentDeadline >= Today).ToList();
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        public static List<Tournament> FindActiveTournamentsForUser(int IdCategory, int IdPerson)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    List<Tournament> list = Context.DbSetCategoriesInTournament.Include("Tournament.EnrolledPlayers").
                        Where(

                            x => x.IdCategory == IdCategory &&

                            (x.Tournament.EnrolledPlayers.Select(a => a.IdPerson).ToList().Contains(IdPerson) && x.Tournament.EnrollmentDeadline < DateTime.Now && x.Tournament.StartDate >= DateTime.Now
                            || x.Tournament.EnrollmentDeadline >= DateTime.Now))
                            .Select(x => x.Tournament).Distinct().ToList();

                    foreach(Tournament T in list)
                    {
                        T.Facility = Context.DbSetFacility.Include("Address.City.State").
                            FirstOrDefault(x => x.IdFacility == T.IdFacility);
                    }
                    return list;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Find the Tournaments of the Category in a City that are open for enrollment, or where the User is enrolled and that have not started yet
        /// </summary>
        public static List<Tournament> FindActiveTournamentsForUserByCity(int IdCategory, int IdPerson, string City)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    List<Tournament> list = Context.DbSetCategoriesInTournament.Include("Tournament.Facility.Address.City").Include("Tournament.EnrolledPlayers").
                        Where(
                            x => x.IdCategory == IdCategory && x.Tournament.Facility.Address.City.NameCity.Contains(City) &&

                            ((x.Tournament.EnrolledPlayers.Select(a => a.IdPerson).ToList().Contains(IdPerson) && x.Tournament.EnrollmentDeadline < DateTime.Now && x.Tournament.StartDate >= DateTime.Now
                            || x.Tournament.EnrollmentDeadline >= DateTime.Now))


                            ).Select(x => x.Tournament).Distinct().ToList();

                    foreach (Tournament T in list)
                    {
                        T.Facility = Context.DbSetFacility.Include("Address.City.State").
                            FirstOrDefault(x => x.IdFacility == T.IdFacility);
                    }

                    return list ;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        public static List<CategoriesInTournament> FindActiveTournamentsForUserStarted(int IdPerson)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                        return Context.DbSetCategoriesInTournament.Include("Tournament.EnrolledPlayers").Include("Tournament.Facility").
                        Where(
                            x => x.Tournament.EnrolledPlayers.Select(a => a.IdPerson).ToList().Contains(IdPerson) && x.Tournament.StartDate <= DateTime.Now
                            ).ToList();

                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        ///     Update the 'Over' attribute from a Tournament, if all the 'Over' attribute from the CategoriesInTournament are true.
        /// </summary>
        public static void UpdateOver(int IdTournament)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    List<CategoriesInTournament> catList = CategoriesInTournamentDAO.FindAllById(IdTournament);
                    if(catList.Count() == catList.Where(x => x.Over == true).Count())
                    {
                        Tournament t = TournamentDAO.FindByKey(IdTournament);
                        t.Over = true;

                        TournamentDAO.Update(t);
                    }                   
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }
    }
}
