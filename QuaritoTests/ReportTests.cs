/*
 * Checks the user, facility, tournament and premium-user reports against the fixture. The date
 * windows are built from Data.Now, so the day offsets used by Data.Grant and Data.Tournament
 * decide which rows fall inside. Results are compared as sorted id or name arrays, so the order
 * the query returns rows in does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Persistence;
using Xunit;

namespace QuaritoTests
{
    [Collection("Database")]
    public class ReportTests
    {
        private readonly Data Data;

        public ReportTests(Data Data)
        {
            this.Data = Data;
        }

        private static int[] Ids(IEnumerable<User> Users)
        {
            return Users.Select(x => x.IdUser).OrderBy(x => x).ToArray();
        }

        private int[] Ids(params User[] Users)
        {
            // The cast selects the IEnumerable overload; without it the call would resolve to this
            // params overload and recurse.
            return Ids((IEnumerable<User>)Users);
        }

        [Fact]
        public void UsersByTypeAndRequisitionDates()
        {
            // Five days back covers the grants made 1 to 3 days ago but not the pending one from
            // 400 days ago.
            DateTime From = Data.Now.AddDays(-5);
            var Everyone = ReportDAO.ReportUsers(From, Data.Now, 0);
            Assert.Equal(Ids(Data.OwnerUser, Data.AdminUser, Data.PlayerUser, Data.UmpireUser), Ids(Everyone));
            Assert.Equal("SP", Everyone.First(x => x.IdUser == Data.OwnerUser.IdUser).Person.Address.City.State.Uf);
            Assert.Equal(Ids(Everyone), Ids(ReportDAO.ReportUsers(From, Data.Now, 1)));
            // Type 2 keeps the users with a Premium grant in the window, the owner at 2 days and
            // the admin at 3; ending the window 3 days ago leaves only the admin.
            Assert.Equal(Ids(Data.OwnerUser, Data.AdminUser), Ids(ReportDAO.ReportUsers(From, Data.Now, 2)));
            Assert.Equal(Ids(Data.AdminUser), Ids(ReportDAO.ReportUsers(From, Data.Now.AddDays(-3), 2)));
            // Starting one minute before the one-day-old grants puts them just inside the window,
            // and type 3 then gives the two users with the Basic role.
            Assert.Equal(Ids(Data.PlayerUser, Data.UmpireUser), Ids(ReportDAO.ReportUsers(Data.Now.AddDays(-1).AddMinutes(-1), null, 3)));
            Assert.Equal(Ids(Data.OwnerUser, Data.AdminUser, Data.NewUser), Ids(ReportDAO.ReportUsers(null, Data.Now.AddYears(-5), 2)));
            Assert.Equal(Ids(Data.OwnerUser, Data.AdminUser, Data.NewUser, Data.PlayerUser, Data.UmpireUser), Ids(ReportDAO.ReportUsers(null, null, 0)));
        }

        [Fact]
        public void FacilitiesByOwnerStateAndCity()
        {
            Func<List<Facility>, string[]> Names = x => x.Select(f => f.NameFacility).OrderBy(f => f).ToArray();
            // An argument of 0 for owner, state or city means no filter on it. Filters combine, so
            // the admin together with São Paulo matches nothing, because the admin's club is in
            // Rio de Janeiro.
            var All = ReportDAO.ReportFacilities(0, 0, 0);
            Assert.Equal(new[] { "Clube Campinas", "Clube Fechado", "Clube Rio" }, Names(All));
            Assert.Equal("RJ", All.Single(x => x.NameFacility == "Clube Rio").Address.City.State.Uf);
            Assert.Equal(new[] { "Clube Campinas", "Clube Fechado" }, Names(ReportDAO.ReportFacilities(Data.OwnerPerson.IdPerson, 0, 0)));
            Assert.Equal(new[] { "Clube Rio" }, Names(ReportDAO.ReportFacilities(0, Data.Rj.IdState, 0)));
            Assert.Equal(new[] { "Clube Fechado" }, Names(ReportDAO.ReportFacilities(0, 0, Data.Santos.IdCity)));
            Assert.Empty(ReportDAO.ReportFacilities(Data.AdminPerson.IdPerson, Data.Sp.IdState, 0));
        }

        [Fact]
        public void TournamentsByOwnerAndStartDate()
        {
            Func<List<Tournament>, int[]> Ids = x => x.Select(t => t.IdTournament).OrderBy(t => t).ToArray();
            // Open, Enrolling, Started and Over belong to the owner, and Open carries its two
            // enrolments.
            var Owned = ReportDAO.ReportTournaments(Data.OwnerPerson.IdPerson, null, null);
            Assert.Equal(new[] { Data.Open.IdTournament, Data.Enrolling.IdTournament, Data.Started.IdTournament, Data.Over.IdTournament }, Ids(Owned));
            Assert.Equal(2, Owned.Single(x => x.IdTournament == Data.Open.IdTournament).EnrolledPlayers.Count);
            Assert.Equal("Clube Campinas", Owned.First().Facility.NameFacility);
            // With only the lower bound, Open (starting in 20 days) and Enrolling (in 5) remain;
            // with only the upper bound, Started and Over remain; a window from now to 6 days
            // keeps only Enrolling.
            Assert.Equal(new[] { Data.Open.IdTournament, Data.Enrolling.IdTournament }, Ids(ReportDAO.ReportTournaments(Data.OwnerPerson.IdPerson, Data.Now, null)));
            Assert.Equal(new[] { Data.Started.IdTournament, Data.Over.IdTournament }, Ids(ReportDAO.ReportTournaments(Data.OwnerPerson.IdPerson, null, Data.Now)));
            Assert.Equal(new[] { Data.Enrolling.IdTournament }, Ids(ReportDAO.ReportTournaments(Data.OwnerPerson.IdPerson, Data.Now, Data.Now.AddDays(6))));
            // Owner 0 drops the owner filter, and a window from 19 to 21 days holds Rio's start in
            // 20 days.
            Assert.Contains(ReportDAO.ReportTournaments(0, Data.Now.AddDays(19), Data.Now.AddDays(21)), x => x.IdTournament == Data.Rio.IdTournament);
        }

        [Fact]
        public void PremiumUsersOfAYearWithoutRoleOne()
        {
            // The admin also has a Premium grant in that year but is expected to be absent.
            // Because 400 days back is always in an earlier year than 2 days back, the owner's
            // year and the new user's year never coincide.
            Assert.Equal(Ids(Data.OwnerUser), Ids(ReportDAO.ReportPremiumUsers(Data.OwnerRole.RequisitionDate.Year)));
            Assert.Equal(Ids(Data.NewUser), Ids(ReportDAO.ReportPremiumUsers(Data.NewRole.RequisitionDate.Year)));
            Assert.Equal("Olga", ReportDAO.ReportPremiumUsers(Data.OwnerRole.RequisitionDate.Year).Single().Person.FirstName);
        }
    }
}
