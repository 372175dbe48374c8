/*
 * Reads Draw rows, with each method opening its own Connection in a using block and returning the
 * first matching draw or null. The methods differ in their filter and in how much of the match
 * graph they load through Include. Callers therefore choose a method by the related data they
 * need. Any failure is rethrown as a new Exception whose message comes from ExceptionTreatment.
 */
using System;
using System.Data.Entity;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class DrawDAO : GenericDAO<Draw, int>
    {
        public static Draw FindByTournament(int IdTournament)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // Loads no matches. There is no ordering, so if a tournament has several
                    // draws, which one comes back is not fixed.
                    return Connection.DbSetDraw.FirstOrDefault(x => x.IdTournament == IdTournament);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        public static Draw FindByTournamentAndCategory(int IdTournament, int IdCategory)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // Matches come with their stats and each stat's Person, their Round and their
                    // Surface, all read before the connection is disposed.
                    return Connection.DbSetDraw.Include("Matches.MatchStats.Person").Include("Matches.Round").Include("Matches.Surface")
                            .Where(x => x.IdTournament == IdTournament && x.IdCategory == IdCategory).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        public static Draw FindByKeyComplete(int IdDraw)
        {
            try
            {
                using (Connection Connection = new Connection())
                {
                    // Loads the same graph as the tournament-and-category lookup, except Surface.
                    return Connection.DbSetDraw.Include("Matches.MatchStats.Person").Include("Matches.Round")
                        .Where(x => x.IdDraw.Equals(IdDraw)).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
