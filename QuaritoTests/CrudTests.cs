/*
 * Checks the generic read, update and delete paths against the shared fixture. Tests read rows
 * that Data inserted, or add their own through Data.Add. They share one database with every class
 * in the "Database" collection, so an assertion that counts rows, such as exactly two states,
 * holds only while no test in the collection inserts that kind of row.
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
    /// xUnit builds one Data for every class in this collection and does not run those classes in
    /// parallel.
    /// </summary>
    [Collection("Database")]
    public class CrudTests
    {
        private readonly Data Data;

        public CrudTests(Data Data)
        {
            this.Data = Data;
        }

        [Fact]
        public void InsertedRowsReadBackByKeyAndInFindAll()
        {
            Match Friendly = MatchDAO.FindByKey(Data.Friendly.IdMatch);
            // Friendly was saved with a 95-minute Duration and no tournament, so this checks that
            // a TimeSpan and a null foreign key survive the round trip.
            Assert.Equal(TimeSpan.FromMinutes(95), Friendly.Duration);
            Assert.Null(Friendly.IdTournament);
            Assert.Equal("Paulo", PersonDAO.FindByKey(Data.Player.IdPerson).FirstName);
            // The join row is found by its tournament and category pair and must still carry the
            // prize of 100 that Offer gave it.
            Assert.Equal(100m, GenericDAO<CategoriesInTournament, int>.FindAll().Single(x => x.IdTournament == Data.Open.IdTournament && x.IdCategory == Data.CatA.IdCategory).Prize);
            Assert.Equal(DrawDAO.FindByKey(Data.DrawA.IdDraw).IdCategory, Data.CatA.IdCategory);
            Assert.Equal(2, StateDAO.FindAll().Count);
            // A key that no row has yields null rather than an exception.
            Assert.Null(HandDAO.FindByKey(-1));
        }

        [Fact]
        public void UpdateOverwritesTheRowAndDeleteRemovesIt()
        {
            Surface Grass = Data.Add(new Surface { NameSurface = "Grama" });
            Grass.NameSurface = "Grama sintética";
            GenericDAO<Surface, int>.Update(Grass);
            Assert.Equal("Grama sintética", GenericDAO<Surface, int>.FindByKey(Grass.IdSurface).NameSurface);
            // Delete gets a new object that holds only the key, which shows that the key alone
            // selects the row to remove.
            GenericDAO<Surface, int>.Delete(new Surface { IdSurface = Grass.IdSurface });
            Assert.Null(GenericDAO<Surface, int>.FindByKey(Grass.IdSurface));
        }

        [Fact]
        public void ManyToManyCategoriesGetTheirJoinRow()
        {
            Tournament Cup = Data.Add(new Tournament
            {
                NameTournament = "Copa", IdFacility = Data.Club.IdFacility, IdOwner = Data.AdminPerson.IdPerson, StartDate = Data.Now, EndDate = Data.Now,
                EnrollmentDeadline = Data.Now, Categories = new[] { new Category { IdCategoryAge = Data.Sub12.IdCategoryAge, IdCategoryGender = Data.Female.IdCategoryGender, IdCategoryClass = Data.ClassA.IdCategoryClass } }
            });
            // A nonzero IdCategory shows that inserting the tournament also inserted the nested
            // category.
            Assert.NotEqual(0, Cup.Categories.Single().IdCategory);
            Assert.NotNull(TournamentDAO.FindByKey(Cup.IdTournament));
        }

        [Fact]
        public void DuplicateCompositeKeyCarriesTheDatabaseDetail()
        {
            // Data already added this umpire for Open, so inserting the same pair again must
            // throw, and the message must carry the database's duplicate-key text.
            Exception Error = Assert.Throws<Exception>(() => UmpireDAO.Insert(new Umpire { IdPerson = Data.UmpirePerson.IdPerson, IdTournament = Data.Open.IdTournament }));
            Assert.Contains("duplicate key value violates unique constraint", Error.Message);
        }
    }
}
