/*
 * Queries matches for schedules, umpiring and matches outside tournaments. Each method opens its
 * own Connection and returns detached matches with only the included navigation paths filled.
 * Results are filtered, trimmed or reordered in memory after the SQL query, so callers receive
 * graphs shaped for their use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class MatchDAO : GenericDAO<Match, int>
    {
        /// <summary>
        /// IdOwner 0 loads the matches of every tournament owner; otherwise it loads only those
        /// whose Tournament.IdOwner matches. Only matches dated today or later are kept.
        /// </summary>
        public static List<Match> GetAllMatchesInPeriod(int IdOwner)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    List<Match> list = new List<Match>();
                    if (IdOwner != 0)
                    {
                        list = entities.DbSetMatch.Include("Tournament").Include("MatchStats.Person").Include("Draw").Include("Round").Where(x => x.Tournament.IdOwner == IdOwner).ToList();
                    }
                    else
                    {
                        list = entities.DbSetMatch.Include("Tournament").Include("MatchStats.Person").Include("Draw").Include("Round").ToList();
                    }

                    // This date test runs in memory after all matching rows are loaded. Comparing
                    // only the Date parts keeps a match set earlier today, and undated matches are
                    // dropped.
                    return list.Where(x => x.DateMatch.HasValue && x.DateMatch.Value.Date >= DateTime.Now.Date).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
        /// <summary>
        /// Returns the unfinished matches of one tournament category that have exactly two
        /// MatchStats rows, with stats, persons and round loaded.
        /// </summary>
        public static List<Match> GetMatchesForUmpire(CategoriesInTournament CategoriesInTournament)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    List<Match> list = entities.DbSetMatch.Include("MatchStats.Person").Include("Round").Include("Draw").Where(
                        x => !x.Over && x.MatchStats.Count() == 2 && x.Draw.IdTournament == CategoriesInTournament.IdTournament && x.Draw.IdCategory == CategoriesInTournament.IdCategory
                    ).ToList();

                    // Clearing Draw and the round's Matches cuts the links from each match back to
                    // its draw and, through its round, to sibling matches. The returned graph
                    // therefore ends at stats, persons and round.
                    foreach (Match match in list)
                    {
                        match.Draw = null;
                        match.Round.Matches = null;
                    }

                    return list;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }

        /// <summary>
        /// Returns matches with no tournament in which the given person has a stats row, with that
        /// person's row placed first.
        /// </summary>
        public static List<Match> GetSimpleMatches(Person Person)
        {
            try
            {
                using (Connection entities = new Connection())
                {
                    List<Match> list = entities.DbSetMatch.Include("MatchStats.Person").Where(x => x.IdTournament == null && x.MatchStats.Where(p => p.IdPerson == Person.IdPerson).FirstOrDefault() != null).ToList();

                    foreach (Match match in list)
                    {
                        // Reversing two rows puts the person first, so [opponent, person] becomes
                        // [person, opponent]. A match already led by the person is left as loaded.
                        if (match.MatchStats.First().IdPerson != Person.IdPerson)
                        {
                            match.MatchStats = match.MatchStats.Reverse().ToList();
                        }
                    }

                    return list;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
