/*
 * A login account tied to one person, with an email, a password, an optional Facebook id, a
 * picture and a token, and with roles held through UserRole rows.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    [Table("User")]
    public class User
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idUser")]
        public int IdUser { get; set; }

        [Column("email")]
        [MaxLength(50)]
        public string Email { get; set; }

        [Column("password")]
        [MaxLength(500)]
        public string Password { get; set; }

        [Column("facebookId")]
        [MaxLength(50)]
        public string FacebookId { get; set; }

        [Column("profilePicture")]
        [MaxLength(500)]
        public string ProfilePicture { get; set; }

        /// <summary>
        /// A non-nullable int, so every user must reference an existing Person row.
        /// </summary>
        [Column("idPerson")]
        [ForeignKey("Person")]
        public int IdPerson { get; set; }

        [Column("token")]
        [MaxLength(500)]
        public string Token { get; set; }

        public virtual Person Person { get; set; }
        public virtual ICollection<UserRole> UserRoles { get; set; }
        public virtual ICollection<Message> Messages { get; set; }

        /// <summary>
        /// NotMapped, so EF does not fill it; it stays null until calling code sets it.
        /// </summary>
        [NotMapped]
        public List<Role> Roles { get; set; }
    }
}
