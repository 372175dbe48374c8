/*
 * Integration tests for the user-side DAOs: authentication, user lookups by email, key and token,
 * roles and role requests, places, the dictionaries that feed select lists, and messages. They
 * read the rows seeded by the shared Data fixture of the Database collection and compare them with
 * fixed values.
 */
using System;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Persistence;
using Utils;
using Xunit;

namespace QuaritoTests
{
    [Collection("Database")]
    public class UserTests
    {
        private readonly Data Data;

        public UserTests(Data Data)
        {
            this.Data = Data;
        }

        [Fact]
        public void AutenticateNeedsTheHashedPassword()
        {
            // Autenticate compares the given string with the stored hash, so the caller must pass
            // Encryption.GetMD5Hash of the password.
            User User = UserDAO.Autenticate("player@test.example", Encryption.GetMD5Hash("secret"));
            Assert.Equal("Paulo Player", User.Person.FullName);
            // The user comes back with its roles loaded. The player has exactly the Basic role.
            Assert.Equal(Data.Basic.IdRole, User.UserRoles.Single().IdRole);
            Assert.Null(UserDAO.Autenticate("player@test.example", Encryption.GetMD5Hash("wrong")));
            // The plain password gives null, the same as a wrong password, because the method does
            // no hashing itself.
            Assert.Null(UserDAO.Autenticate("player@test.example", "secret"));
        }

        [Fact]
        public void FindUsersLoadTheirPersonAndPlace()
        {
            Assert.Equal(Data.OwnerUser.IdUser, UserDAO.FindByEmail("owner@test.example").IdUser);
            Assert.Null(UserDAO.FindByEmail("nobody@test.example"));
            // The complete lookup loads the person's address down to state, and the hand.
            User Complete = UserDAO.FindByEmailComplete("owner@test.example");
            Assert.Equal("São Paulo", Complete.Person.Address.City.State.NameState);
            Assert.Equal("Destro", Complete.Person.Hand.Description);
            // Address.ToString joins its parts with ", ". The empty third part still leaves its
            // slot, which is why ", ," appears in the text.
            Assert.Equal("Rua A, 10, , Campinas, São Paulo, 13000-000", Complete.Person.Address.ToString());
            User ByKey = UserDAO.FindByKeyComplete(Data.NewUser.IdUser);
            Assert.Equal("Santos", ByKey.Person.Address.City.NameCity);
            // The new user's single role request is still flagged IsNew.
            Assert.True(ByKey.UserRoles.Single().IsNew);
            Assert.Equal("Nina", UserDAO.FindUserByToken(Data.NewUser.Token).Person.FirstName);
            // A token that no user has gives null.
            Assert.Null(UserDAO.FindUserByToken("unknown"));
        }

        [Fact]
        public void FindAllCompleteLeavesOutRoleOneHolders()
        {
            var All = UserDAO.FindAllComplete();
            // The admin user is absent from FindAllComplete, while the owner (with address down to
            // state) and the player are present.
            Assert.DoesNotContain(All, x => x.IdUser == Data.AdminUser.IdUser);
            Assert.Contains(All, x => x.IdUser == Data.OwnerUser.IdUser && x.Person.Address.City.State.Uf == "SP");
            Assert.Contains(All, x => x.IdUser == Data.PlayerUser.IdUser);
        }

        [Fact]
        public void RolesAndRequests()
        {
            var Roles = RoleDAO.FindUserRoles("admin@test.example");
            // Role names are sorted before comparing. The admin holds two roles.
            Assert.Equal(new[] { "Administrador", "Premium" }, Roles.Select(x => x.Role.NameRole).OrderBy(x => x));
            Assert.Equal(2, UserRoleDAO.FindRolesByUser(Data.AdminUser.IdUser).Count);
            var Requests = UserRoleDAO.GetNewRequests();
            Assert.Equal(Data.NewUser.IdUser, Requests.Single(x => x.IdUser == Data.NewUser.IdUser).User.IdUser);
            // Every request returned is flagged IsNew, and each carries its User.
            Assert.All(Requests, x => Assert.True(x.IsNew));
            Assert.Equal(Data.Premium.IdRole, UserRoleDAO.GetRequestByUser(Data.AdminUser.IdUser).IdRole);
            // The admin has a pending Premium request; the player has none and gets null.
            Assert.Null(UserRoleDAO.GetRequestByUser(Data.PlayerUser.IdUser));
        }

        [Fact]
        public void PlacesByNameUfAndKey()
        {
            Assert.Equal(Data.Santos.IdCity, AddressDAO.FindCityByName("Santos").IdCity);
            // City lookup is by the whole name: "Santo" does not find "Santos".
            Assert.Null(AddressDAO.FindCityByName("Santo"));
            Assert.Equal("Rio de Janeiro", AddressDAO.FindStateByUf("RJ").NameState);
            Assert.Equal("RJ", CityDAO.FindByKeyComplete(Data.Niteroi.IdCity).State.Uf);
            // An unknown city id gives null.
            Assert.Null(CityDAO.FindByKeyComplete(-1));
        }

        [Fact]
        public void SelectListsOfPlacesAndFixedValues()
        {
            Assert.Equal(new[] { "RJ", "SP" }, ComboEntitiesDAO.ReturnDictionaryStates().Values.OrderBy(x => x));
            // The cities are compared without sorting, so the method's own order matters here.
            // Campinas comes before Santos.
            Assert.Equal(new[] { "Campinas", "Santos" }, ComboEntitiesDAO.ReturnDictionaryCities(Data.Sp.IdState).Values);
            // An unknown state gives an empty dictionary, not null.
            Assert.Empty(ComboEntitiesDAO.ReturnDictionaryCities(-1));
            // The keys of these dictionaries are ids turned into strings.
            Assert.Equal("Destro", ComboEntitiesDAO.ReturnDictionaryHand()[Data.Hand.IdHand.ToString()]);
            Assert.Equal(new[] { "A", "B" }, ComboEntitiesDAO.ReturnDictionaryCategoryClass().Values);
            // The keys are compared in the order the dictionary enumerates them, so the user types
            // must come as 2, 3, 1.
            Assert.Equal(new[] { "2", "3", "1" }, ComboEntitiesDAO.ReturnDictionaryUserType().Keys);
            Assert.Equal(4, ComboEntitiesDAO.ReturnDictionarySubjects().Count);
            var Years = ComboEntitiesDAO.ReturnDictionaryYears();
            Assert.Equal("2000", Years.Keys.First());
            // The years run from "2000" up to the current year, read again at test time.
            Assert.Equal(DateTime.Now.Year.ToString(), Years.Keys.Last());
        }

        [Fact]
        public void SelectListOfPremiumUsers()
        {
            var Users = ComboEntitiesDAO.ReturnDictionaryUsers();
            // Keys are person ids as strings and values are full names. The owner and the admin
            // are listed; the new person and the player are not.
            Assert.Equal("Olga Owner", Users[Data.OwnerPerson.IdPerson.ToString()]);
            Assert.Contains(Data.AdminPerson.IdPerson.ToString(), Users.Keys);
            Assert.DoesNotContain(Data.NewPerson.IdPerson.ToString(), Users.Keys);
            Assert.DoesNotContain(Data.Player.IdPerson.ToString(), Users.Keys);
            // With a person id, the dictionary holds only that person.
            Assert.Equal(new[] { Data.OwnerPerson.IdPerson.ToString() }, ComboEntitiesDAO.ReturnDictionaryUsers(Data.OwnerPerson.IdPerson).Keys);
        }

        [Fact]
        public void SelectListsOfFacilitiesAndTournaments()
        {
            // "Clube Fechado", which the owner has in FacilitiesWithAddressAndPictures, appears in
            // neither facility list here.
            Assert.Equal(new[] { "Clube Campinas", "Clube Rio" }, ComboEntitiesDAO.ReturnDictionaryFacilities().Values.OrderBy(x => x));
            Assert.Equal(new[] { Data.Club.IdFacility.ToString() }, ComboEntitiesDAO.ReturnDictionaryFacilities(Data.OwnerPerson.IdPerson).Keys);
            var Tournaments = ComboEntitiesDAO.ReturnDictionaryTournaments(Data.OwnerPerson.IdPerson);
            // The owner's only tournament in this list is Over. Its text is its name, " - " and
            // its start year.
            Assert.Equal("Encerrado - " + Data.Over.StartDate.Year, Tournaments.Single().Value);
            Assert.Equal(Data.Over.IdTournament.ToString(), Tournaments.Single().Key);
        }

        [Fact]
        public void MessagesWithTheirAuthor()
        {
            // The message comes with its user and that user's person loaded.
            Assert.Equal("Paulo", MessageDAO.FindByKeyComplete(Data.Yesterday.IdMessage).User.Person.FirstName);
            var Today = MessageDAO.GetMessages();
            Assert.Contains(Today, x => x.IdMessage == Data.Today.IdMessage && x.User.Person.LastName == "Player");
            // GetMessages includes today's message and leaves out yesterday's.
            Assert.DoesNotContain(Today, x => x.IdMessage == Data.Yesterday.IdMessage);
        }
    }
}
