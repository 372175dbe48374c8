/*
 * Runs a console demo against the database and mail layer. When no user has the given e-mail, it
 * builds the chain state, city, address, person and user, adds a pending Premium role request and
 * sends a welcome mail. It then always tries to sign in with the MD5 hash of the given password
 * and lists the user's roles. Each child entity is built only after its parent's insert, because
 * it reads the key the insert filled, such as State.IdState into City or City.IdCity into Address.
 * Exit code 0 means signed in and 1 means sign-in failed.
 */
using System;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Persistence;
using Utils;

namespace Example
{
    /// <summary>
    /// Example start of the two libraries: the first run for an e-mail registers its user, with a
    /// premium request, and sends the welcome e-mail; every run signs in with the password given.
    /// Usage: Example.exe [email] [password]
    /// </summary>
    public class Program
    {
        public static int Main(string[] Args)
        {
            // A missing argument falls back to a demo value, so the program runs with no
            // arguments; one argument keeps the default password.
            string Email = Args.Length > 0 ? Args[0] : "ana@portal.example";
            string Password = Args.Length > 1 ? Args[1] : "secret";
            if (UserDAO.FindByEmail(Email) == null)
            {
                // The state is reused by its UF code so that later registrations add no second SP
                // row; the city and address, by contrast, are inserted anew on every registration.
                State State = AddressDAO.FindStateByUf("SP");
                if (State == null)
                {
                    State = new State { NameState = "São Paulo", Uf = "SP" };
                    StateDAO.Insert(State);
                }
                City City = new City { NameCity = "Campinas", IdState = State.IdState };
                CityDAO.Insert(City);
                Address Address = new Address { Street = "Rua das Quadras", Number = 15, ZipCode = "13083000", IdCity = City.IdCity };
                AddressDAO.Insert(Address);
                Person Person = new Person { FirstName = "Ana", LastName = "Souza", Gender = "F", IdAddress = Address.IdAddress };
                PersonDAO.Insert(Person);
                // Only the hash is stored, and sign-in below hashes the typed password with the
                // same function, so both sides must keep using it.
                User NewUser = new User { Email = Email, Password = Encryption.GetMD5Hash(Password), IdPerson = Person.IdPerson };
                UserDAO.Insert(NewUser);
                Role Premium = RoleDAO.FindAll().FirstOrDefault(x => x.NameRole == "Premium");
                if (Premium == null)
                {
                    Premium = new Role { NameRole = "Premium" };
                    RoleDAO.Insert(Premium);
                }
                // IsNew true with Status false records the role as a request still waiting, the
                // same pairing Data.Grant uses for pending grants.
                UserRoleDAO.Insert(new UserRole { IdUser = NewUser.IdUser, IdRole = Premium.IdRole, IsNew = true, Status = false });
                SmtpServer.SendEmailWelcome(Email, Person.FullName);
                Console.WriteLine("Registered " + Email + " and sent the welcome e-mail.");
            }

            // Runs on every start, right after registration too, so a wrong password for an
            // existing e-mail ends with exit code 1.
            User User = UserDAO.Autenticate(Email, Encryption.GetMD5Hash(Password));
            if (User == null)
            {
                Console.WriteLine("Sign-in failed for " + Email + ".");
                return 1;
            }
            Console.WriteLine("Signed in: " + User.Person.FullName + " <" + User.Email + ">");
            // Only requests still flagged IsNew show their requisition date, written as
            // day/month/year.
            foreach (UserRole Role in RoleDAO.FindUserRoles(Email))
            {
                Console.WriteLine("Role: " + Role.Role.NameRole + (Role.IsNew ? " (requested " + Role.RequisitionDate.ToString("dd/MM/yyyy") + ")" : ""));
            }
            return 0;
        }
    }
}
