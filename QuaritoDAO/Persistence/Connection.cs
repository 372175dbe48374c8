/*
 * Defines the Entity Framework context that every DAO here opens per call, with one DbSet per
 * entity table. Lazy loading and proxy creation are switched off, so queries return plain objects
 * whose related data is filled only when Include asks for it.
 */
using System.Configuration;
using System.Data.Entity;
using QuaritoDAO.Entity;

namespace QuaritoDAO.Persistence
{
    /// <summary>
    /// Context reading the "QUARITO" connection string; a missing entry makes the constructor fail on a
    /// null reference.
    /// </summary>
    internal class Connection : DbContext
    {
        public Connection() : base(ConfigurationManager.ConnectionStrings["QUARITO"].ConnectionString)
        {
            // With lazy loading off, a navigation property left out of Include stays unloaded
            // instead of triggering a database call. This matters because callers use entities
            // after the context is disposed.
            Configuration.LazyLoadingEnabled = false;
            // Without proxies, entities are instances of the declared classes, so neither lazy
            // loading nor proxy-based change tracking applies to them.
            Configuration.ProxyCreationEnabled = false;
        }

        public DbSet<User> DbSetUser { get; set; }
        public DbSet<Role> DbSetRole { get; set; }
        public DbSet<UserRole> DbSetUserRole { get; set; }
        public DbSet<State> DbSetState { get; set; }
        public DbSet<Address> DbSetAddress { get; set; }
        public DbSet<City> DbSetCity { get; set; }
        public DbSet<Hand> DbSetHand { get; set; }
        public DbSet<Person> DbSetPerson { get; set; }
        public DbSet<TotalStats> DbSetTotalStats { get; set; }
        public DbSet<Achievement> DbSetAchievement { get; set; }
        public DbSet<UserAchievement> DbSetUserAchievement { get; set; }
        public DbSet<FacilityPicture> DbSetFacilityPicture { get; set; }
        public DbSet<Facility> DbSetFacility { get; set; }
        public DbSet<CategoryAge> DbSetCategoryAge { get; set; }
        public DbSet<CategoryGender> DbSetCategoryGender { get; set; }
        public DbSet<CategoryClass> DbSetCategoryClass { get; set; }
        public DbSet<Category> DbSetCategory { get; set; }
        public DbSet<Round> DbSetRound { get; set; }
        public DbSet<Surface> DbSetSurface { get; set; }
        public DbSet<Match> DbSetMatch { get; set; }
        public DbSet<Stats> DbSetStats { get; set; }
        public DbSet<Tournament> DbSetTournament { get; set; }
        public DbSet<CategoriesInTournament> DbSetCategoriesInTournament { get; set; }
        public DbSet<EnrolledPlayers> DbSetEnrolledPlayers { get; set; }
        public DbSet<Umpire> DbSetUmpire { get; set; }
        public DbSet<Draw> DbSetDraw { get; set; }
        public DbSet<Message> DbSetMessage { get; set; }

        /// <summary>
        /// Only forwards to DbContext.Dispose; it runs at the end of each DAO's using block.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
    }
}
