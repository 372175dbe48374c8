/*
 * A plain holder for profile fields with no key, table or column attributes; every field, Birthday
 * included, is a string, so no date or gender parsing happens here.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    public class FacebookUser
    {
        public string FirstName { get; set; }
        public string MidleName { get; set; }
        public string LastName { get; set; }

        //Id, Email, Gender, Birthday, PictureProfile
        public string Id { get; set; }
        public string Email { get; set; }
        public string Gender { get; set; }
        public string Birthday { get; set; }
        public string PictureProfile { get; set; }

    }
}
