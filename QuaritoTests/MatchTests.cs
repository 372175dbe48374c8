/*
 * Checks the draw, match, statistics and achievement queries against the shared Data rows.
 * Expected ids follow from how Data dated and staffed each match. The statistics and achievement
 * tests create their own people through Data.Person, so their totals start from a fresh empty row
 * and no other test's matches affect them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Persistence;
using QuaritoDAO.Persistence.Achievements;
using Xunit;

namespace QuaritoTests
{
    [Collection("Database")]
    public class MatchTests
    {
        private readonly Data Data;

        public MatchTests(Data Data)
        {
            this.Data = Data;
        }

        [Fact]
        public void DrawsWithTheirMatches()
        {
            // Open has two draws and one of them is expected back; a tournament with no draw gives
            // null.
            Assert.Equal(Data.Open.IdTournament, DrawDAO.FindByTournament(Data.Open.IdTournament).IdTournament);
            Assert.Null(DrawDAO.FindByTournament(Data.Rio.IdTournament));
            Draw DrawA = DrawDAO.FindByTournamentAndCategory(Data.Open.IdTournament, Data.CatA.IdCategory);
            Assert.Equal(Data.DrawA.IdDraw, DrawA.IdDraw);
            Match Next = DrawA.Matches.Single(x => x.IdMatch == Data.Next.IdMatch);
            // Both players of Next come back with their Person loaded, along with the match's
            // Round and Surface.
            Assert.Equal(new[] { "Paulo", "Rui" }, Next.MatchStats.Select(x => x.Person.FirstName).OrderBy(x => x));
            Assert.Equal("Final", Next.Round.NameRound);
            Assert.Equal("Saibro", Next.Surface.NameSurface);
            Assert.Null(DrawDAO.FindByTournamentAndCategory(Data.Open.IdTournament, -1));
            // DrawB holds only Past. FindByKeyComplete loads its two stats rows and its round, but
            // Surface is expected to stay null.
            Match Past = DrawDAO.FindByKeyComplete(Data.DrawB.IdDraw).Matches.Single();
            Assert.Equal(2, Past.MatchStats.Count);
            Assert.Equal("Final", Past.Round.NameRound);
            Assert.Null(Past.Surface);
        }

        [Fact]
        public void MatchesInPeriodDropPastAndUndated()
        {
            // Of the owner's matches, Single has no date and Past is from yesterday, which leaves
            // Next and Done. With 0 the result is not limited to one owner, so Friendly is
            // included; the admin owns only Rio, which has no matches.
            var Owned = MatchDAO.GetAllMatchesInPeriod(Data.OwnerPerson.IdPerson);
            Assert.Equal(new[] { Data.Next.IdMatch, Data.Done.IdMatch }, Owned.Select(x => x.IdMatch).OrderBy(x => x));
            Assert.Equal("Aberto", Owned.First().Tournament.NameTournament);
            Assert.Equal(2, Owned.First().MatchStats.Count(x => x.Person != null));
            var All = MatchDAO.GetAllMatchesInPeriod(0).Select(x => x.IdMatch).ToList();
            Assert.Contains(Data.Friendly.IdMatch, All);
            Assert.DoesNotContain(Data.Past.IdMatch, All);
            Assert.Empty(MatchDAO.GetAllMatchesInPeriod(Data.AdminPerson.IdPerson));
        }

        [Fact]
        public void UmpireGetsOpenMatchesWithTwoPlayers()
        {
            // OpenA's draw holds Next, Single and Done; only Next, which has two players and is
            // not over, is expected. The returned match has no Draw, and its Round has no match
            // list loaded.
            Match Next = MatchDAO.GetMatchesForUmpire(Data.OpenA).Single();
            Assert.Equal(Data.Next.IdMatch, Next.IdMatch);
            Assert.Null(Next.Draw);
            Assert.Null(Next.Round.Matches);
            Assert.Equal("Final", Next.Round.NameRound);
            // For OpenB, Past is returned even though its date has passed.
            Assert.Equal(Data.Past.IdMatch, MatchDAO.GetMatchesForUmpire(Data.OpenB).Single().IdMatch);
        }

        [Fact]
        public void SimpleMatchesPutThePersonFirst()
        {
            // Friendly is the only match with no draw or tournament. The queried person's stats
            // come first and the opponent's, with Person loaded, come last.
            Match ForPlayer = MatchDAO.GetSimpleMatches(Data.Player).Single();
            Assert.Equal(Data.Friendly.IdMatch, ForPlayer.IdMatch);
            Assert.Equal(Data.Player.IdPerson, ForPlayer.MatchStats.First().IdPerson);
            Assert.Equal("Rui", ForPlayer.MatchStats.Last().Person.FirstName);
            Assert.Equal(Data.Rival.IdPerson, MatchDAO.GetSimpleMatches(Data.Rival).Single().MatchStats.First().IdPerson);
            Assert.Empty(MatchDAO.GetSimpleMatches(Data.UmpirePerson));
        }

        /// <summary>
        /// Gives the int properties whose names don't start with Id consecutive values from Seed,
        /// in reflection order, so every stat is distinct; Seed 100 fills 100, 101, 102 and so on.
        /// </summary>
        private Stats Played(Person Person, string Result, int Seed)
        {
            Stats Stats = new Stats { IdPerson = Person.IdPerson, Result = Result };
            int Value = Seed;
            foreach (var Property in typeof(Stats).GetProperties().Where(x => x.PropertyType == typeof(int) && !x.Name.StartsWith("Id")))
            {
                Property.SetValue(Stats, Value++);
            }
            return Stats;
        }

        [Fact]
        public void TotalStatsAddEachStatOfTheMatch()
        {
            Person Winner = Data.Person("Vera", "Vence", null, "F", "A"), Loser = Data.Person("Lia", "Perde", null, "F", "A");
            Match Final = new Match { IdTournament = Data.Open.IdTournament, IdRound = Data.Final.IdRound, MatchStats = new List<Stats> { Played(Winner, "W", 1), Played(Loser, "L", 100) } };
            // Passed by ref as the method requires; the assertions below read MatchStats back from
            // the same variable.
            TotalStatsDAO.UpdateTotalStats(ref Final);
            TotalStats Won = TotalStatsDAO.FindByKey(Winner.IdPerson), Lost = TotalStatsDAO.FindByKey(Loser.IdPerson);
            Stats Stats = Final.MatchStats.First();
            // Each per-match counter other than keys and set games must appear in the TotalStats
            // property with Total in front, unless its name already starts with Total. The three
            // set games are summed into TotalGamesWon instead.
            foreach (var Property in typeof(Stats).GetProperties().Where(x => x.PropertyType == typeof(int) && !x.Name.StartsWith("Id") && !x.Name.EndsWith("SetGames")))
            {
                string Total = Property.Name.StartsWith("Total") ? Property.Name : "Total" + Property.Name;
                Assert.Equal(Property.GetValue(Stats), typeof(TotalStats).GetProperty(Total).GetValue(Won));
            }
            Assert.Equal(Stats.FirstSetGames + Stats.SecondSetGames + Stats.ThirdSetGames, Won.TotalGamesWon);
            // A W in the Final round of a tournament match counts as a tournament won, so the
            // winner has 1 win, 0 losses and 1 title, and the loser the reverse with no title.
            Assert.Equal(new[] { 1, 0, 1 }, new[] { Won.TotalWins, Won.TotalLoses, Won.TotalTournamentsWon });
            Assert.Equal(new[] { 0, 1, 0 }, new[] { Lost.TotalWins, Lost.TotalLoses, Lost.TotalTournamentsWon });
            Stats Lose = Final.MatchStats.Last();
            Assert.Equal(Lose.FirstSetGames + Lose.SecondSetGames + Lose.ThirdSetGames, Lost.TotalGamesWon);

            // A Semi win adds a win, making 2, but no title, which stays at 1.
            Match Semi = new Match { IdTournament = Data.Open.IdTournament, IdRound = Data.Semi.IdRound, MatchStats = new List<Stats> { Played(Winner, "W", 0) } };
            TotalStatsDAO.UpdateTotalStats(ref Semi);
            Assert.Equal(new[] { 2, 1 }, new[] { TotalStatsDAO.FindByKey(Winner.IdPerson).TotalWins, TotalStatsDAO.FindByKey(Winner.IdPerson).TotalTournamentsWon });

            Match Friendly = new Match { IdRound = Data.Final.IdRound, MatchStats = new List<Stats> { Played(Loser, "W", 0), Played(Winner, "L", 0) } };
            TotalStatsDAO.UpdateTotalStats(ref Friendly);
            Assert.Equal(1, TotalStatsDAO.FindByKey(Loser.IdPerson).TotalWins);
            Assert.Equal(0, TotalStatsDAO.FindByKey(Winner.IdPerson).TotalLoses);

            Person Rita = new Person { FirstName = "Rita" };
            TotalStatsDAO.Insert(new TotalStats { Person = Rita });
            // The person was only linked through the navigation property, yet it must still
            // serialise with JavaScriptSerializer and keep its first name.
            Assert.Contains("\"FirstName\":\"Rita\"", new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(Rita));
        }

        [Fact]
        public void UnlockThresholds()
        {
            // Each tuple is the achievement id, the total checked and the threshold. For every
            // rule, one below the threshold must stay locked and the threshold itself must unlock:
            // id 5 is locked at TotalWins 9 and unlocked at 10.
            var Rules = new[]
            {
                Tuple.Create(2, "TotalWins", 1), Tuple.Create(3, "TotalTournamentsWon", 1), Tuple.Create(4, "Played", 10), Tuple.Create(5, "TotalWins", 10),
                Tuple.Create(6, "TotalTournamentsWon", 2), Tuple.Create(7, "Played", 100), Tuple.Create(8, "TotalWins", 100), Tuple.Create(9, "TotalTournamentsWon", 10),
                Tuple.Create(10, "TotalAces", 10), Tuple.Create(11, "TotalAces", 100), Tuple.Create(12, "TotalAces", 500), Tuple.Create(13, "TotalDropshotWinners", 1),
                Tuple.Create(14, "TotalDropshotWinners", 10), Tuple.Create(15, "TotalDropshotWinners", 20), Tuple.Create(16, "TotalPointsWon", 100),
                Tuple.Create(17, "TotalPointsWon", 500), Tuple.Create(18, "TotalPointsWon", 1000)
            };
            foreach (var Rule in Rules)
            {
                foreach (int Value in new[] { Rule.Item3 - 1, Rule.Item3 })
                {
                    TotalStats Totals = new TotalStats();
                    // Played is not a property, so the value is split into wins and losses, for
                    // example 9 into 4 wins and 5 losses, and only their sum can reach the
                    // threshold.
                    if (Rule.Item2 == "Played")
                    {
                        Totals.TotalWins = Value / 2;
                        Totals.TotalLoses = Value - Value / 2;
                    }
                    else
                    {
                        typeof(TotalStats).GetProperty(Rule.Item2).SetValue(Totals, Value);
                    }
                    Assert.Equal(Value == Rule.Item3, UserAchievementsDAO.CheckUnlockment(new Achievement { IdAchievement = Rule.Item1 }, Totals));
                }
            }
            // Id 1 unlocks even when every total is zero, and id 19 stays locked even with large
            // totals.
            Assert.True(UserAchievementsDAO.CheckUnlockment(new Achievement { IdAchievement = 1 }, new TotalStats()));
            Assert.False(UserAchievementsDAO.CheckUnlockment(new Achievement { IdAchievement = 19 }, new TotalStats { TotalWins = 1000, TotalAces = 1000 }));
        }

        [Fact]
        public void AchievementsUnlockOncePerPerson()
        {
            Person Winner = Data.Person("Wal", "Win", null, "M", "A"), Loser = Data.Person("Lou", "Lose", null, "M", "A");
            // TotalWins 1 meets rule 2's threshold for the winner.
            TotalStatsDAO.Update(new TotalStats { IdPerson = Winner.IdPerson, TotalWins = 1 });
            Match Match = new Match { IdTournament = Data.Open.IdTournament, MatchStats = new List<Stats> { new Stats { IdPerson = Winner.IdPerson }, new Stats { IdPerson = Loser.IdPerson } } };
            // The second call must add no rows, so the winner ends with ids 1 and 2 and the loser
            // with id 1 only.
            UserAchievementsDAO.UpdateUserAchievements(Match);
            UserAchievementsDAO.UpdateUserAchievements(Match);
            var Held = UserAchievementsDAO.FindAll();
            Assert.Equal(new[] { 1, 2 }, Held.Where(x => x.IdPerson == Winner.IdPerson).Select(x => x.IdAchievement).OrderBy(x => x));
            Assert.Equal(new[] { 1 }, Held.Where(x => x.IdPerson == Loser.IdPerson).Select(x => x.IdAchievement));

            Person Alone = Data.Person("Sol", "Alone", null, "M", "A");
            // A match with no tournament still gives the new person achievement 1, exactly once.
            UserAchievementsDAO.UpdateUserAchievements(new Match { MatchStats = new List<Stats> { new Stats { IdPerson = Alone.IdPerson }, new Stats { IdPerson = Loser.IdPerson } } });
            Assert.Single(UserAchievementsDAO.FindAll(), x => x.IdPerson == Alone.IdPerson);
        }

        [Fact]
        public void AchievementsByPersonFlagTheHeldOnesAfterAnUpdate()
        {
            // Changing the description must not change which achievement is flagged. The result
            // holds one entry per fixture achievement, with only Player's first one unlocked and
            // none for Rival.
            Achievement First = Data.Achievements[0];
            First.Description = "Primeiro jogo";
            AchievementsDAO.Update(First);
            var Result = UserAchievementsDAO.GetAchievementsByPerson(Data.Player.IdPerson);
            Assert.Equal(Data.Achievements.Count, Result.Count);
            Assert.Equal(new[] { "Estreia" }, Result.Where(x => x.Unlocked).Select(x => x.NameAchievement));
            Assert.DoesNotContain(UserAchievementsDAO.GetAchievementsByPerson(Data.Rival.IdPerson), x => x.Unlocked);
        }
    }
}
