/*
 * Builds the shared test rows once, in dependency order: states, cities and addresses first, then
 * people before users and role grants, and facilities and categories before tournaments, their
 * offers and draws. Enrolments, umpires, matches with stats, achievements and messages come last.
 * Every row goes through Add, which inserts with the generic DAO and hands back the same object,
 * so later steps read keys such as IdState or IdPerson that the insert filled. The helpers fix the
 * values tests rely on, such as the MD5 of "secret" as every password and a TotalStats row for
 * each person.
 */
using System;
using System.Collections.Generic;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;
using Xunit;

namespace QuaritoTests
{
    /// <summary>
    /// The rows that the database tests share, written once through the DAOs into the fresh
    /// database that scripts/start-services.sh --reset makes. Dates are relative to now.
    /// </summary>
    public class Data
    {
        /// <summary>
        /// Static, so every test class and every helper reads the same instant; it is captured once
        /// and does not drift while the fixture is built.
        /// </summary>
        public static readonly DateTime Now = DateTime.Now;
        public State Sp, Rj;
        public City Campinas, Santos, Niteroi;
        public Address Home, Beach, Other;
        public Hand Hand;
        public Role Admin, Premium, Basic;
        public Person OwnerPerson, AdminPerson, NewPerson, Player, Rival, UmpirePerson;
        public User OwnerUser, AdminUser, NewUser, PlayerUser, UmpireUser;
        public UserRole OwnerRole, AdminRole, AdminPremiumRole, NewRole, PlayerRole, UmpireRole;
        public Facility Club, RioClub, Closed;
        public FacilityPicture Picture;
        public CategoryAge Sub12;
        public CategoryGender Male, Female;
        public CategoryClass ClassA, ClassB;
        public Category CatA, CatB;
        public Tournament Open, Enrolling, Started, Over, Rio;
        public CategoriesInTournament OpenA, OpenB, StartedA;
        public Draw DrawA, DrawB, StartedDraw;
        public Round Final, Semi;
        public Surface Clay;
        public Match Next, Single, Done, Past, Friendly;
        public Message Today, Yesterday;
        /// <summary>
        /// Kept in insertion order, because tests index into it; only the first entry is unlocked,
        /// for Player.
        /// </summary>
        public List<Achievement> Achievements = new List<Achievement>();

        public Data()
        {
            Sp = Add(new State { NameState = "São Paulo", Uf = "SP" });
            Rj = Add(new State { NameState = "Rio de Janeiro", Uf = "RJ" });
            Campinas = Add(new City { NameCity = "Campinas", IdState = Sp.IdState });
            Santos = Add(new City { NameCity = "Santos", IdState = Sp.IdState });
            Niteroi = Add(new City { NameCity = "Niterói", IdState = Rj.IdState });
            Home = Add(new Address { Street = "Rua A", Number = 10, ZipCode = "13000000", IdCity = Campinas.IdCity });
            Beach = Add(new Address { Street = "Av. Praia", Number = 5, IdCity = Santos.IdCity });
            Other = Add(new Address { Street = "Rua Rio", IdCity = Niteroi.IdCity });
            Hand = Add(new Hand { Description = "Destro" });
            Admin = Add(new Role { NameRole = "Administrador" });
            Premium = Add(new Role { NameRole = "Premium" });
            Basic = Add(new Role { NameRole = "Básico" });

            OwnerPerson = Person("Olga", "Owner", Home, "F", "A");
            AdminPerson = Person("Ada", "Admin", Home, "F", "A");
            NewPerson = Person("Nina", "New", Beach, "F", "B");
            Player = Person("Paulo", "Player", Home, "M", "A");
            // Rival gets no address, so the person row is stored with a null IdAddress.
            Rival = Person("Rui", "Rival", null, "M", "A");
            UmpirePerson = Person("Ulisses", "Umpire", Beach, "M", "B");
            OwnerUser = User(OwnerPerson, "owner@test.example");
            AdminUser = User(AdminPerson, "admin@test.example");
            NewUser = User(NewPerson, "new@test.example");
            PlayerUser = User(Player, "player@test.example");
            UmpireUser = User(UmpirePerson, "umpire@test.example");
            // Day offsets: the owner asked 2 days ago, the admin 3 days ago for both roles, the
            // player and umpire 1 day ago. The new user asked 400 days ago and is still pending.
            // The report tests build their date windows from these numbers.
            OwnerRole = Grant(OwnerUser, Premium, -2, false);
            AdminRole = Grant(AdminUser, Admin, -3, false);
            AdminPremiumRole = Grant(AdminUser, Premium, -3, false);
            NewRole = Grant(NewUser, Premium, -400, true);
            PlayerRole = Grant(PlayerUser, Basic, -1, false);
            UmpireRole = Grant(UmpireUser, Basic, -1, false);

            Club = Add(new Facility { NameFacility = "Clube Campinas", Owner = OwnerPerson.IdPerson, IdAddress = Home.IdAddress });
            RioClub = Add(new Facility { NameFacility = "Clube Rio", Owner = AdminPerson.IdPerson, IdAddress = Other.IdAddress });
            // Closed is the only facility set to Status false and the only one in Santos.
            Closed = Add(new Facility { NameFacility = "Clube Fechado", Owner = OwnerPerson.IdPerson, IdAddress = Beach.IdAddress, Status = false });
            Picture = Add(new FacilityPicture { Path = "/img/club.jpg", IdFacility = Club.IdFacility });

            Sub12 = Add(new CategoryAge { MinAge = 10, MaxAge = 12, Description = "Sub 12" });
            Male = Add(new CategoryGender { Gender = "M", Description = "Masculino" });
            Female = Add(new CategoryGender { Gender = "F", Description = "Feminino" });
            ClassA = Add(new CategoryClass { Class = "A" });
            ClassB = Add(new CategoryClass { Class = "B" });
            CatA = Category(Male, ClassA);
            CatB = Category(Female, ClassB);

            // Deadline and start in days: Open 10 and 20, Enrolling -2 and 5, Started -10 and -1,
            // Over -40 and -30, Rio 10 and 20.
            Open = Tournament("Aberto", Club, OwnerPerson, 10, 20);
            Enrolling = Tournament("Fechado", Club, OwnerPerson, -2, 5);
            Started = Tournament("Em andamento", Club, OwnerPerson, -10, -1);
            // Started's computed end would be tomorrow (start -1 plus 2 days). It is moved to
            // midnight today and written back with Update, because the insert has already
            // happened.
            Started.EndDate = Now.Date;
            GenericDAO<Tournament, int>.Update(Started);
            Over = Tournament("Encerrado", Club, OwnerPerson, -40, -30);
            // Over is flagged after its insert, so it needs its own Update; it must also come
            // before Offer below, which copies the flag into the offer.
            Over.Over = true;
            GenericDAO<Tournament, int>.Update(Over);
            Rio = Tournament("Rio Open", RioClub, AdminPerson, 10, 20);
            // Every tournament offers CatA and only Open also offers CatB; only Open's two offers
            // and Started's get a draw.
            OpenA = Offer(Open, CatA, 100);
            OpenB = Offer(Open, CatB, 200);
            Offer(Enrolling, CatA, 50);
            StartedA = Offer(Started, CatA, 80);
            Offer(Over, CatA, 10);
            Offer(Rio, CatA, 10);
            DrawA = Draw(OpenA);
            DrawB = Draw(OpenB);
            StartedDraw = Draw(StartedA);

            // Enrol always uses CatA, and the number is the enrolment date in days from Now; Open
            // ends up with two players, which ReportTests counts.
            Enrol(Player, Open, -5);
            Enrol(Rival, Open, -1);
            Enrol(Player, Enrolling, -4);
            Enrol(Player, Started, -3);
            Enrol(Player, Over, -50);
            // The same umpire is assigned to three tournaments; CrudTests inserts the Open pair
            // again to cause a duplicate key.
            Add(new Umpire { IdPerson = UmpirePerson.IdPerson, IdTournament = Open.IdTournament });
            Add(new Umpire { IdPerson = UmpirePerson.IdPerson, IdTournament = Started.IdTournament });
            Add(new Umpire { IdPerson = UmpirePerson.IdPerson, IdTournament = Over.IdTournament });

            Final = Add(new Round { NameRound = "Final" });
            Semi = Add(new Round { NameRound = "Semifinal" });
            Clay = Add(new Surface { NameSurface = "Saibro" });
            // Next is tomorrow with two players, Single has no date and one player, Done is over
            // and set two days ahead, and Past was yesterday in DrawB. Friendly has no draw or
            // tournament, a Semi round, no surface, and the only stats rows that carry a result.
            Next = Match(DrawA, Now.AddDays(1), false, Player, Rival);
            Single = Match(DrawA, null, false, Player);
            Done = Match(DrawA, Now.AddDays(2), true, Player, Rival);
            Past = Match(DrawB, Now.AddDays(-1), false, Rival, Player);
            Friendly = Add(new Match { DateMatch = Now, Duration = TimeSpan.FromMinutes(95), IdRound = Semi.IdRound });
            Stats(Friendly, Rival, "L");
            Stats(Friendly, Player, "W");

            foreach (string Name in new[] { "Estreia", "Primeira vitória", "Campeão", "Veterano" })
            {
                Achievements.Add(Add(new Achievement { NameAchievement = Name, Description = Name }));
            }
            // Only Player holds an achievement, the first one, unlocked at midnight today.
            Add(new UserAchievement { IdAchievement = Achievements[0].IdAchievement, IdPerson = Player.IdPerson, UnlockDate = Now.Date });

            // Player's two messages are one day apart: one now and one yesterday.
            Today = Add(new Message { Subject = "Dúvida", MessageBody = "Olá", IdUser = PlayerUser.IdUser, Date = Now });
            Yesterday = Add(new Message { Subject = "Ontem", MessageBody = "Oi", IdUser = PlayerUser.IdUser, Date = Now.AddDays(-1) });
        }

        /// <summary>
        /// The key type is fixed to int, so entities with a composite key such as Umpire also go
        /// through GenericDAO&lt;T, int&gt;. Returning the argument lets construction and insert
        /// fit in one expression, and callers read the filled keys from the returned object.
        /// </summary>
        public static T Add<T>(T Entity) where T : class
        {
            GenericDAO<T, int>.Insert(Entity);
            return Entity;
        }

        /// <summary>
        /// Call only after Hand is set. Every person is born 11 years before Now, which fits the
        /// Sub12 band of 10 to 12, uses the one Hand row and gets an empty TotalStats row.
        /// </summary>
        public Person Person(string First, string Last, Address Address, string Gender, string Class)
        {
            Person Result = Add(new Person
            {
                FirstName = First, LastName = Last, Gender = Gender, Class = Class, BirthDate = Now.AddYears(-11),
                IdAddress = Address == null ? (int?)null : Address.IdAddress, IdHand = Hand.IdHand
            });
            Add(new TotalStats { IdPerson = Result.IdPerson });
            return Result;
        }

        public User User(Person Person, string Email)
        {
            // Every test user's password is the MD5 hash of "secret", the same default the example
            // program uses, and each user gets a freshly generated token.
            return Add(new User { Email = Email, Password = Encryption.GetMD5Hash("secret"), IdPerson = Person.IdPerson, Token = Token.GenerateSafeToken() });
        }

        public UserRole Grant(User User, Role Role, int Days, bool IsNew)
        {
            // Days offsets the requisition date from Now, and Status is the opposite of IsNew. For
            // example, Grant(NewUser, Premium, -400, true) gives a date 400 days back, IsNew true
            // and Status false.
            return Add(new UserRole { IdUser = User.IdUser, IdRole = Role.IdRole, RequisitionDate = Now.AddDays(Days), IsNew = IsNew, Status = !IsNew });
        }

        public Category Category(CategoryGender Gender, CategoryClass Class)
        {
            // All categories share the Sub12 age band, so they differ only by gender and class.
            return Add(new Category { IdCategoryAge = Sub12.IdCategoryAge, IdCategoryGender = Gender.IdCategoryGender, IdCategoryClass = Class.IdCategoryClass });
        }

        public Tournament Tournament(string Name, Facility Facility, Person Owner, int Deadline, int Start)
        {
            // The end is always two days after the start and the price is 30; Start 20 gives
            // StartDate Now+20 and EndDate Now+22.
            return Add(new Tournament
            {
                NameTournament = Name, IdFacility = Facility.IdFacility, IdOwner = Owner.IdPerson, EnrollmentDeadline = Now.AddDays(Deadline),
                StartDate = Now.AddDays(Start), EndDate = Now.AddDays(Start + 2), EnrollmentPrice = 30
            });
        }

        public CategoriesInTournament Offer(Tournament Tournament, Category Category, decimal Prize)
        {
            // Over is copied from the tournament at call time, so any change to Tournament.Over
            // must be made before this call.
            return Add(new CategoriesInTournament { IdTournament = Tournament.IdTournament, IdCategory = Category.IdCategory, Prize = Prize, Over = Tournament.Over });
        }

        public Draw Draw(CategoriesInTournament Offer)
        {
            Draw Result = Add(new Draw { IdTournament = Offer.IdTournament, IdCategory = Offer.IdCategory });
            // The draw's key is written back onto the offer and saved with Update, so the offer
            // and its draw point to each other.
            Offer.IdDraw = Result.IdDraw;
            GenericDAO<CategoriesInTournament, int>.Update(Offer);
            return Result;
        }

        public void Enrol(Person Person, Tournament Tournament, int Days)
        {
            Add(new EnrolledPlayers { IdPerson = Person.IdPerson, IdTournament = Tournament.IdTournament, IdCategory = CatA.IdCategory, EnrollmentDate = Now.AddDays(Days) });
        }

        public Match Match(Draw Draw, DateTime? Date, bool Over, params Person[] Players)
        {
            // Every match gets the Final round, the Clay surface, 90 minutes and the draw's
            // tournament.
            Match Result = Add(new Match
            {
                IdDraw = Draw.IdDraw, IdTournament = Draw.IdTournament, DateMatch = Date, Over = Over,
                IdRound = Final.IdRound, IdSurface = Clay.IdSurface, Duration = TimeSpan.FromMinutes(90)
            });
            // Each listed player gets a stats row with no result; the params array may also hold
            // one player or none.
            foreach (Person Person in Players)
            {
                Stats(Result, Person, null);
            }
            return Result;
        }

        public static Stats Stats(Match Match, Person Person, string Result)
        {
            // Static like Add, so tests can add stats to any match. The fixed numbers give every
            // row 3 aces and set games of 6, 4 and 7, 17 games in all.
            return Add(new Stats { IdMatch = Match.IdMatch, IdPerson = Person.IdPerson, Result = Result, Aces = 3, FirstSetGames = 6, SecondSetGames = 4, ThirdSetGames = 7 });
        }
    }

    /// <summary>
    /// Names the collection that CrudTests, MatchTests and ReportTests join; xUnit creates one Data
    /// for it and passes it to their constructors.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<Data>
    {
    }
}
