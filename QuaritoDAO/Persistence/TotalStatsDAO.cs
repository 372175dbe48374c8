/*
 * Adds one match's per-player stats onto each player's running TotalStats record and saves it.
 * Each MatchStats entry is matched to a total by the player's IdPerson and written back with
 * Update at once. An error partway through therefore leaves earlier players already updated.
 */
using System;
using System.Data.Entity;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;

namespace QuaritoDAO.Persistence
{
    public class TotalStatsDAO : GenericDAO<TotalStats, int>
    {
        public static void UpdateTotalStats(ref Match Match)
        {
            try
            {
                int i = 0;
                foreach (Stats stat in Match.MatchStats)
                {
                    i++;
                    // For a match with no tournament, only the first stats entry is counted; for a
                    // tournament match, every entry is.
                    if (!Match.IdTournament.HasValue && i != 1)
                    {
                        continue;
                    }

                    // If FindByKey returns null, the next line throws, and the error is rethrown
                    // wrapped below.
                    TotalStats totalStat = FindByKey(stat.IdPerson);
                    totalStat.TotalAces += stat.Aces;
                    totalStat.TotalBackhandUnforcedErrors += stat.BackhandUnforcedErrors;
                    totalStat.TotalBackhandWinners += stat.BackhandWinners;
                    totalStat.TotalDoubleFaults += stat.DoubleFaults;
                    totalStat.TotalDropshotErrors += stat.DropshotErrors;
                    totalStat.TotalDropshotWinners += stat.DropshotWinners;
                    totalStat.TotalFirstServeIn += stat.TotalFirstServeIn;
                    totalStat.TotalFirstServePointsWon += stat.TotalFirstServePointsWon;
                    totalStat.TotalForcedErrors += stat.ForcedErrors;
                    totalStat.TotalForehandUnforcedErrors += stat.ForehandUnforcedErrors;
                    totalStat.TotalForehandWinners += stat.ForehandWinners;
                    // Games from the three sets are summed, so 6, 4 and 7 add 17.
                    totalStat.TotalGamesWon += stat.FirstSetGames + stat.SecondSetGames + stat.ThirdSetGames;
                    totalStat.TotalPointsLost += stat.TotalPointsLost;
                    totalStat.TotalPointsReceiving += stat.TotalPointsReceiving;
                    totalStat.TotalPointsServing += stat.TotalPointsServing;
                    totalStat.TotalPointsWon += stat.TotalPointsWon;
                    totalStat.TotalSecondServeIn += stat.TotalSecondServeIn;
                    totalStat.TotalSecondServePointsWon += stat.TotalSecondServePointsWon;
                    totalStat.TotalSmashErrors += stat.SmashErrors;
                    totalStat.TotalSmashWinners += stat.SmashWinners;
                    totalStat.TotalVolleyBackhandUnforcedErrors += stat.VolleyBackhandUnforcedErrors;
                    totalStat.TotalVolleyBackhandWinners += stat.VolleyBackhandWinners;
                    totalStat.TotalVolleyForehandUnforcedErrors += stat.VolleyForehandUnforcedErrors;
                    totalStat.TotalVolleyForehandWinners += stat.VolleyForehandWinners;
                    // A Result other than W or L adds to neither wins nor losses.
                    totalStat.TotalWins += stat.Result.Equals("W") ? 1 : 0;
                    totalStat.TotalLoses += stat.Result.Equals("L") ? 1 : 0;
                    // Counted only when the match's IdRound is 1 and this player won.
                    totalStat.TotalTournamentsWon += Match.IdRound == 1 && stat.Result.Equals("W") ? 1 : 0;
                    Update(totalStat);
                }
            }
            catch (Exception ex)
            {
                // The new exception's message comes from ExceptionTreatment, and the original is
                // not attached as inner exception.
                throw new Exception(Utils.ExceptionTreatment.GetExceptionDetails(ex));
            }
        }
    }
}
