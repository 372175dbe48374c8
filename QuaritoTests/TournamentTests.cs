/*
 * Integration tests that run the QuaritoDAO query classes against the database rows created by the
 * shared Data fixture. They cover tournaments, categories, draws, enrolments, umpires and
 * facilities. Each test reads fixture rows through static DAO methods and compares ids, counts and
 * joined text with fixed expectations. UpdateOverOnlyWhenEveryCategoryIsOver is the one test that
 * adds and updates rows. The class belongs to the Database collection, so it shares one Data
 * instance with the other classes there and does not run in parallel with them.
 */
using System;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using QuaritoDAO.Persistence;
using Xunit;

namespace QuaritoTests
{
    /// <summary>
    /// The class does not implement IClassFixture, so under xUnit the Data constructor argument
    /// must come from the Database collection's fixture. It is built once for the collection, and
    /// tests in the collection run one at a time, so one test's writes never interleave with
    /// another's reads.
    /// </summary>
    [Collection("Database")]
    public class TournamentTests
    {
        private readonly Data Data;

        /// <summary>
        /// xUnit creates a new TournamentTests for each test, but every instance receives the same
        /// Data object.
        /// </summary>
        public TournamentTests(Data Data)
        {
            this.Data = Data;
        }

        [Fact]
        public void CategoryDescriptionsJoinAgeGenderAndClass()
        {
            // Both the id and the text are checked, so some other category with the same
            // description cannot satisfy this assertion. The text is gender, age and class joined
            // by ", ".
            Assert.Contains(CategoryDAO.GetCategories(), x => x.IdCategory == Data.CatB.IdCategory && x.Description == "Feminino, Sub 12, B");
            Assert.Equal("Masculino, Sub 12, A", CategoryDAO.GetDescript(Data.CatA.IdCategory));
            // This format drops the gender and joins age and class with " - " instead of ", ".
            Assert.Equal("Sub 12 - A", CategoryDAO.GetDescriptWithOutGender(Data.CatA.IdCategory));
            // An id with no category gives null rather than throwing.
            Assert.Null(CategoryDAO.GetDescript(-1));
        }

        [Fact]
        public void PlayerCategoryBoundsClassAndGender()
        {
            // This traces the age bounds. Age 10 gives null, 11 and 12 give CatA, and 13 gives
            // null, so with this fixture data only ages 11 and 12 fall in the Sub 12 class A male
            // category.
            Assert.Null(CategoryDAO.GetPlayerCategory(10, "A", "M"));
            Assert.Equal(Data.CatA.IdCategory, CategoryDAO.GetPlayerCategory(11, "A", "M").IdCategory);
            Category Upper = CategoryDAO.GetPlayerCategory(12, "A", "M");
            Assert.Equal(Data.CatA.IdCategory, Upper.IdCategory);
            // The returned category comes with its gender entity loaded, not only its foreign key.
            Assert.Equal("Masculino", Upper.CategoryGender.Description);
            Assert.Null(CategoryDAO.GetPlayerCategory(13, "A", "M"));
            // Class B exists, but only with gender F, so class and gender must both match.
            Assert.Null(CategoryDAO.GetPlayerCategory(11, "B", "M"));
            // Lowercase "a" finds nothing, so the class comparison is case-sensitive.
            Assert.Null(CategoryDAO.GetPlayerCategory(11, "a", "M"));
            Assert.Equal(Data.CatB.IdCategory, CategoryDAO.GetPlayerCategory(11, "B", "F").IdCategory);
        }

        [Fact]
        public void CategoriesOfATournament()
        {
            var Offered = CategoriesInTournamentDAO.FindAllById(Data.Open.IdTournament);
            // The descriptions are sorted before comparing because the query's own order is not
            // part of the expectation.
            Assert.Equal(new[] { "Feminino, Sub 12, B", "Masculino, Sub 12, A" }, Offered.Select(x => x.Description).OrderBy(x => x));
            // Each offered category carries the id of its draw in this tournament.
            Assert.Equal(Data.DrawB.IdDraw, Offered.Single(x => x.IdCategory == Data.CatB.IdCategory).IdDraw);
            Assert.Equal(200m, CategoriesInTournamentDAO.GetPrizeByCategory(Data.CatB.IdCategory, Data.Open.IdTournament));
            // Assert.Throws<Exception> requires exactly System.Exception. If the DAO threw a
            // derived type for a category the tournament does not offer, this assertion would
            // fail.
            Assert.Throws<Exception>(() => CategoriesInTournamentDAO.GetPrizeByCategory(Data.CatB.IdCategory, Data.Rio.IdTournament));
        }

        [Fact]
        public void GetByMatchTakesTheMatchOwnDraw()
        {
            // The category is found through the match's own draw. The Next match resolves to CatA
            // and the Past match to CatB.
            Assert.Equal(Data.CatA.IdCategory, CategoriesInTournamentDAO.GetByMatch(Data.Next).IdCategory);
            Assert.Equal(Data.CatB.IdCategory, CategoriesInTournamentDAO.GetByMatch(Data.Past).IdCategory);
            // The row found from a match also carries that category's prize.
            Assert.Equal(200m, CategoriesInTournamentDAO.GetByMatch(Data.Past).Prize);
        }

        [Fact]
        public void FindTournamentsWithPlayersAndCategories()
        {
            // With an owner id, only that person's tournaments come back. The owner has 4, each
            // with its enrolled players loaded.
            var Owned = TournamentDAO.FindAllWithPlayers(Data.OwnerPerson.IdPerson);
            Assert.Equal(4, Owned.Count);
            Assert.Equal(2, Owned.Single(x => x.IdTournament == Data.Open.IdTournament).EnrolledPlayers.Count);
            // Called without an id, the method does not filter by owner, and the result includes
            // Rio.
            Assert.Contains(TournamentDAO.FindAllWithPlayers(), x => x.IdTournament == Data.Rio.IdTournament);
            // FindComplete loads the offered categories and the umpires of the tournament.
            Tournament Complete = TournamentDAO.FindComplete(Data.Open.IdTournament);
            Assert.Equal(2, Complete.CategoriesInTournament.Count);
            Assert.Equal(Data.UmpirePerson.IdPerson, Complete.Umpires.Single().IdPerson);
            Assert.Equal(2, TournamentDAO.FindByIdWithPlayers(Data.Open.IdTournament, Data.OwnerPerson.IdPerson).EnrolledPlayers.Count);
            // The owner filter also applies to the single-tournament lookup: another person's id
            // gives null instead of the tournament.
            Assert.Null(TournamentDAO.FindByIdWithPlayers(Data.Open.IdTournament, Data.AdminPerson.IdPerson));
            // Without an owner id, the lookup by key alone finds the tournament.
            Assert.Equal("Aberto", TournamentDAO.FindByIdWithPlayers(Data.Open.IdTournament).NameTournament);
            Assert.Equal(2, TournamentDAO.FindByIdWithPlayersAndCat(Data.Open.IdTournament).CategoriesInTournament.Count);
        }

        [Fact]
        public void FindByIdFinishLoadsEachDraw()
        {
            // FindByIdFinish loads the facility, the owner, the enrolled players with their
            // persons, and for each offered category its draw with its matches.
            Tournament Finish = TournamentDAO.FindByIdFinish(Data.Open.IdTournament);
            Assert.Equal("Clube Campinas", Finish.Facility.NameFacility);
            Assert.Equal("Olga", Finish.Owner.FirstName);
            Assert.Contains(Finish.EnrolledPlayers, x => x.Person.FirstName == "Rui");
            Draw DrawA = Finish.CategoriesInTournament.Single(x => x.IdCategory == Data.CatA.IdCategory).Draw;
            Assert.Equal(3, DrawA.Matches.Count);
            // Looking the category up by draw id shows that each draw is attached to its own
            // category (DrawB to CatB).
            Assert.Equal(Data.CatB.IdCategory, Finish.CategoriesInTournament.Single(x => x.Draw.IdDraw == Data.DrawB.IdDraw).IdCategory);
        }

        [Fact]
        public void ActiveTournamentsOpenClosedAndStarted()
        {
            // The Open tournament counts as active while the Enrolling one does not.
            var Active = TournamentDAO.FindActiveTournaments().Select(x => x.IdTournament).ToList();
            Assert.Contains(Data.Open.IdTournament, Active);
            Assert.DoesNotContain(Data.Enrolling.IdTournament, Active);
            // For a category and a person, the result holds Open, Enrolling and Rio, compared as
            // sorted id lists.
            var ForPlayer = TournamentDAO.FindActiveTournamentsForUser(Data.CatA.IdCategory, Data.Player.IdPerson);
            Assert.Equal(new[] { Data.Open.IdTournament, Data.Enrolling.IdTournament, Data.Rio.IdTournament }.OrderBy(x => x), ForPlayer.Select(x => x.IdTournament).OrderBy(x => x));
            // Each result has its facility address loaded through city down to state.
            Assert.Equal("SP", ForPlayer.Single(x => x.IdTournament == Data.Open.IdTournament).Facility.Address.City.State.Uf);
            var ForRival = TournamentDAO.FindActiveTournamentsForUser(Data.CatA.IdCategory, Data.Rival.IdPerson).Select(x => x.IdTournament);
            // The same category gives the rival a list without Enrolling, so the result depends on
            // the person as well as the category.
            Assert.DoesNotContain(Data.Enrolling.IdTournament, ForRival);
            // For CatB the player sees exactly one tournament.
            Assert.Single(TournamentDAO.FindActiveTournamentsForUser(Data.CatB.IdCategory, Data.Player.IdPerson));
            // The city argument is a fragment ("ampin"), and it still keeps the Campinas
            // tournaments and drops Rio, so part of the city name is enough to match.
            var InCampinas = TournamentDAO.FindActiveTournamentsForUserByCity(Data.CatA.IdCategory, Data.Player.IdPerson, "ampin");
            Assert.Equal(new[] { Data.Open.IdTournament, Data.Enrolling.IdTournament }.OrderBy(x => x), InCampinas.Select(x => x.IdTournament).OrderBy(x => x));
            Assert.Equal("Campinas", InCampinas.First().Facility.Address.City.NameCity);
            // This query returns enrolment rows rather than tournaments; each row's Tournament is
            // loaded with its facility. For the player they cover Started and Over.
            var Started = TournamentDAO.FindActiveTournamentsForUserStarted(Data.Player.IdPerson);
            Assert.Equal(new[] { Data.Started.IdTournament, Data.Over.IdTournament }.OrderBy(x => x), Started.Select(x => x.IdTournament).OrderBy(x => x));
            Assert.Equal("Clube Campinas", Started.First().Tournament.Facility.NameFacility);
            // The rival has no enrolment in a started tournament, so the list is empty rather than
            // null.
            Assert.Empty(TournamentDAO.FindActiveTournamentsForUserStarted(Data.Rival.IdPerson));
        }

        [Fact]
        public void UmpireTournamentsAndNames()
        {
            var Tournaments = TournamentDAO.FindByIdUmpire(Data.UmpirePerson.IdPerson);
            Assert.Equal(new[] { Data.Open.IdTournament, Data.Started.IdTournament }.OrderBy(x => x), Tournaments.Select(x => x.IdTournament).OrderBy(x => x));
            // FindByIdUmpire fills the Started flag on each tournament: false for Open, true for
            // Started.
            Assert.False(Tournaments.Single(x => x.IdTournament == Data.Open.IdTournament).Started);
            Tournament Started = Tournaments.Single(x => x.IdTournament == Data.Started.IdTournament);
            Assert.True(Started.Started);
            // The facility name is copied onto the tournament itself rather than reached through
            // Facility.
            Assert.Equal("Clube Campinas", Started.NameFacility);
            Assert.Equal("Masculino, Sub 12, A", Started.CategoriesInTournament.Single().Description);
            // This query leaves Umpires unloaded (null), even though FindComplete loads it.
            Assert.Null(Started.Umpires);
            // UmpireDAO builds a flat Umpire holding the person's full name in Name and the user's
            // email.
            Umpire Umpire = UmpireDAO.FindByTournament(Data.Started.IdTournament).Single();
            Assert.Equal("Ulisses Umpire", Umpire.Name);
            Assert.Equal("umpire@test.example", Umpire.Email);
        }

        [Fact]
        public void UpdateOverOnlyWhenEveryCategoryIsOver()
        {
            // The new tournament gets two offered categories. Over is then set on them one at a
            // time to see when the tournament follows.
            Tournament Cup = Data.Tournament("Copa", Data.Club, Data.AdminPerson, -5, -3);
            CategoriesInTournament First = Data.Offer(Cup, Data.CatA, 1);
            Data.Offer(Cup, Data.CatB, 1);
            First.Over = true;
            CategoriesInTournamentDAO.Update(First);
            // Only CatA is over, so UpdateOver must leave the tournament's Over false.
            TournamentDAO.UpdateOver(Cup.IdTournament);
            Assert.False(TournamentDAO.FindByKey(Cup.IdTournament).Over);
            // CatB is updated through a new object that carries only the keys, a prize and Over.
            // Update therefore finds the row by tournament and category ids, with no loaded entity
            // needed.
            CategoriesInTournamentDAO.Update(new CategoriesInTournament { IdTournament = Cup.IdTournament, IdCategory = Data.CatB.IdCategory, Prize = 1, Over = true });
            TournamentDAO.UpdateOver(Cup.IdTournament);
            // With every offered category over, UpdateOver now sets the tournament's Over to true.
            Assert.True(TournamentDAO.FindByKey(Cup.IdTournament).Over);
        }

        [Fact]
        public void EnrolmentsOfAPlayerAndLastOnes()
        {
            // The rival's enrolment in Open comes back with the category the rival entered.
            Assert.Equal(Data.CatA.IdCategory, EnrolledPlayersDAO.FindPlayerEnrolled(Data.Rival.IdPerson, Data.Open.IdTournament).IdCategory);
            // A person not enrolled in the tournament gives null.
            Assert.Null(EnrolledPlayersDAO.FindPlayerEnrolled(Data.Rival.IdPerson, Data.Started.IdTournament));
            var Last = EnrolledPlayersDAO.FindLastEnrollments(Data.OwnerPerson.IdPerson);
            // The order is compared exactly, with no sorting. Open appears twice because two of
            // the owner's enrolments are in it.
            Assert.Equal(new[] { Data.Open.IdTournament, Data.Started.IdTournament, Data.Enrolling.IdTournament, Data.Open.IdTournament }, Last.Select(x => x.IdTournament));
            // The first enrolment comes with its person and its tournament's facility loaded.
            Assert.Equal("Rui", Last.First().Person.FirstName);
            Assert.Equal("Clube Campinas", Last.First().Tournament.Facility.NameFacility);
            // The admin has no such enrolments, so the list is empty, not null.
            Assert.Empty(EnrolledPlayersDAO.FindLastEnrollments(Data.AdminPerson.IdPerson));
        }

        [Fact]
        public void FacilitiesWithAddressAndPictures()
        {
            // Without an owner id, all three facilities come back.
            Assert.Equal(3, FacilityDAO.FindAllComplete().Count);
            var Owned = FacilityDAO.FindAllComplete(Data.OwnerPerson.IdPerson);
            // With the owner id, only that owner's two facilities remain.
            Assert.Equal(new[] { "Clube Campinas", "Clube Fechado" }, Owned.Select(x => x.NameFacility).OrderBy(x => x));
            // The complete lookup loads the address down to state and the pictures.
            Facility Club = FacilityDAO.FindByKeyComplete(Data.Club.IdFacility);
            Assert.Equal("SP", Club.Address.City.State.Uf);
            Assert.Equal("/img/club.jpg", Club.Pictures.Single().Path);
            Assert.Equal("Clube Rio", FacilityDAO.FindByTournament(Data.Rio.IdTournament).NameFacility);
            // A picture is found by its exact path. A path that no picture has gives null.
            Assert.Equal(Data.Club.IdFacility, FacilityPictureDAO.FindByUrl("/img/club.jpg").IdFacility);
            Assert.Null(FacilityPictureDAO.FindByUrl("/img/none.jpg"));
        }
    }
}
