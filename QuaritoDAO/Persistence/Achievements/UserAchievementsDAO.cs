/*
 * Awards achievements after a match and reports which achievements a person holds.
 * UpdateUserAchievements reads the stats rows of the match's players, tests each achievement they
 * lack with CheckUnlockment and inserts a UserAchievement dated today for each one that passes.
 * GetAchievementsByPerson returns the full achievement list with Unlocked set on those the person
 * holds. Any exception is rethrown with details from ExceptionTreatment.GetExceptionDetails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence.Achievements
{
    public class UserAchievementsDAO : GenericDAO<UserAchievement, int>
    {
        /// <summary>
        /// Match.MatchStats must hold at least one entry, because its first entry, and for
        /// tournament matches its last entry, names the players whose stats are read.
        /// </summary>
        public static void UpdateUserAchievements (Match Match)
        {
            try
            {
                using (Connection ConnectionContext = new Connection())
                {
                    List<TotalStats> matchResult = new List<TotalStats>();
                    // A match with a tournament id checks the persons in both the first and the
                    // last MatchStats entries; any other match checks only the first person.
                    if (Match.IdTournament != null)
                    {
                        // The Include path loads each person's achievements along with the stats;
                        // all TotalStats rows are loaded and then filtered in memory.
                        matchResult.AddRange(ConnectionContext.DbSetTotalStats.Include("Person.UserAchievements.Achievement").ToList().Where(x => x.IdPerson == Match.MatchStats.First().IdPerson || x.IdPerson == Match.MatchStats.Last().IdPerson).ToList());
                    }
                    else
                    {
                        matchResult.AddRange(ConnectionContext.DbSetTotalStats.Include("Person.UserAchievements.Achievement").ToList().Where(x => x.IdPerson == Match.MatchStats.First().IdPerson).ToList());
                    }
                    List<Achievement> achievements = GenericDAO<Achievement, int>.FindAll();
                    int j = 0;
                    foreach (TotalStats item in matchResult)
                    {
                        j++;
                        // Outside tournaments only the first stats row is processed, since j
                        // counts rows from 1.
                        if (Match.IdTournament == null && j != 1)
                        {
                            continue;
                        }
                        // Only achievements the person does not already hold are tested, so a pair
                        // the person already has is not inserted again.
                        foreach(Achievement i in achievements.Where(x => !(item.Person.UserAchievements.Select(a => a.IdAchievement).ToList().Contains(x.IdAchievement))).ToList())
                        {
                            if(CheckUnlockment(i, item))
                            {
                                // Each award is saved at once through its own connection and is
                                // dated with today's date and no time of day.
                                GenericDAO<UserAchievement, int>.Insert(new UserAchievement { IdAchievement = i.IdAchievement, IdPerson = item.IdPerson, UnlockDate = DateTime.Today });
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        /// Returns every achievement with Unlocked set on the ones the person holds; a person with
        /// no achievements gets the full list with every flag false.
        /// </summary>
        public static List<Achievement> GetAchievementsByPerson (int IdPerson)
        {
            try
            {
                using (Connection ConnectionContext = new Connection())
                {
                    List<UserAchievement> userAchievements = ConnectionContext.DbSetUserAchievement.Where(x => x.IdPerson == IdPerson).ToList();
                    List<Achievement> resultList = GenericDAO<Achievement, int>.FindAll();

                    foreach(UserAchievement i in userAchievements)
                    {
                        // First throws if a UserAchievement refers to an id that is not in the
                        // loaded list.
                        resultList.First(x => x.IdAchievement == i.IdAchievement).Unlocked = true;
                    }

                    return resultList;
                }
            }
            catch (Exception e)
            {
                throw new Exception(ExceptionTreatment.GetExceptionDetails(e));
            }
        }

        /// <summary>
        /// Picks a rule by achievement id and compares the running totals in TotalStats with a
        /// threshold; id 1 always passes and any unlisted id never does.
        /// </summary>
        public static bool CheckUnlockment (Achievement Achievement, TotalStats TotalStats)
        {
            switch (Achievement.IdAchievement)
            {
                case 1: return true;
                case 2: if (TotalStats.TotalWins >= 1) { return true; } else { return false; };
                case 3: if (TotalStats.TotalTournamentsWon >= 1) { return true; } else { return false; };
                // Adds wins and losses: 7 wins and 4 losses give 11, which passes this threshold
                // of 10, but id 5 stays locked because it needs 10 wins.
                case 4: if ((TotalStats.TotalWins + TotalStats.TotalLoses) >= 10) { return true; } else { return false; };
                case 5: if (TotalStats.TotalWins >= 10) { return true; } else { return false; };
                case 6: if (TotalStats.TotalTournamentsWon >= 2) { return true; } else { return false; };
                case 7: if ((TotalStats.TotalWins + TotalStats.TotalLoses) >= 100) { return true; } else { return false; };
                case 8: if (TotalStats.TotalWins >= 100) { return true; } else { return false; };
                case 9: if (TotalStats.TotalTournamentsWon >= 10) { return true; } else { return false; };
                case 10: if (TotalStats.TotalAces >= 10) { return true; } else { return false; };
                case 11: if (TotalStats.TotalAces >= 100) { return true; } else { return false; };
                case 12: if (TotalStats.TotalAces >= 500) { return true; } else { return false; };
                case 13: if (TotalStats.TotalDropshotWinners >= 1) { return true; } else { return false; };
                case 14: if (TotalStats.TotalDropshotWinners >= 10) { return true; } else { return false; };
                case 15: if (TotalStats.TotalDropshotWinners >= 20) { return true; } else { return false; };
                case 16: if (TotalStats.TotalPointsWon >= 100) { return true; } else { return false; };
                case 17: if (TotalStats.TotalPointsWon >= 500) { return true; } else { return false; };
                case 18: if (TotalStats.TotalPointsWon >= 1000) { return true; } else { return false; };
                default: return false;

            };

        }

    }
}
