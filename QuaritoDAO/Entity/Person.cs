using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web.Script.Serialization;

namespace QuaritoDAO.Entity
{
    /// <summary>
    /// Any scored player, registered in the app or not; a User row links to a Person for login.
    /// </summary>
    [Table("Person")]
    public class Person
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idPerson")]
        public int IdPerson { get; set; }

        [Column("firstName")]
        [MaxLength(50)]
        public string FirstName { get; set; }

        [Column("lastName")]
        [MaxLength(50)]
        public string LastName { get; set; }

        [Column("phone")]
        [MaxLength(11)]
        public string Phone { get; set; }

        [Column("birthDate")]
        public DateTime? BirthDate { get; set; }

        [Column("gender")]
        [MaxLength(1)]
        public string Gender { get; set; }

        [Column("class")]
        [MaxLength(1)]
        public string Class { get; set; }

        //Null because someone NOT registered in the app can be scored (created as a Person)
        [Column("idAddress")]
        [ForeignKey("Address")]
        public int? IdAddress { get; set; }

        //Null because someone NOT registered in the app can be scored (created as a Person)
        [Column("idHand")]
        [ForeignKey("Hand")]
        public int? IdHand { get; set; }

        /// <summary>
        /// Not stored; with a null first or last name the result is just a trailing or leading
        /// space, since concatenating null adds nothing.
        /// </summary>
        [NotMapped]
        public string FullName { get { return FirstName + " " + LastName; } }

        public virtual Address Address { get; set; }

        public virtual Hand Hand { get; set; }

        /// <summary>
        /// Optional one-to-one career totals, sharing this person's key; hidden from
        /// JavaScriptSerializer too, since TotalStats points back to its person.
        /// </summary>
        [ScriptIgnore]
        public virtual TotalStats TotalStats { get; set; }

        /// <summary>
        /// These collections are hidden from JavaScriptSerializer so serializing a person does not
        /// loop back through related entities.
        /// </summary>
        [ScriptIgnore]
        public virtual ICollection<Stats> UserStats { get; set; }

        [ScriptIgnore]
        public virtual ICollection<Umpire> Umpires { get; set; }

        [ScriptIgnore]
        public virtual ICollection<Tournament> Tournaments { get; set; }

        [ScriptIgnore]
        public virtual ICollection<UserAchievement> UserAchievements { get; set; }

        [ScriptIgnore]
        public virtual ICollection<EnrolledPlayers> EnrolledPlayers { get; set; }
    }
}
