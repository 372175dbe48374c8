/*
 * A tournament held at a facility and owned by a person, with dates, an enrollment price, a
 * picture reference and flags, plus its categories, enrolled players and umpires. Several
 * NotMapped fields carry values that calling code fills in; they are never saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    [Table("Tournament")]
    public class Tournament
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idTournament")]
        public int IdTournament { get; set; }

        [Column("nameTournament")]
        [MaxLength(50)]
        public string NameTournament { get; set; }

        [Column("description")]
        [MaxLength(500)]
        public string Description { get; set; }

        [Column("startDate")]
        public DateTime StartDate { get; set; }

        [Column("endDate")]
        public DateTime EndDate { get; set; }

        [Column("enrollmentDeadline")]
        public DateTime EnrollmentDeadline { get; set; }

        [Column("enrollmentPrice")]
        public decimal EnrollmentPrice { get; set; }

        /// <summary>
        /// The initializer makes every new instance start as true; EF overwrites it with the stored
        /// value when loading.
        /// </summary>
        [Column("status")]
        public Boolean Status { get; set; } = true;

        [Column("tournamentPicture")]
        [MaxLength(200)]
        public string TournamentPicture { get; set; }

        [Column("idFacility")]
        [ForeignKey("Facility")]
        public int IdFacility { get; set; }

        /// <summary>
        /// Stored in the column named owner and tied to the Owner navigation, a Person.
        /// </summary>
        [Column("owner")]
        [ForeignKey("Owner")]
        public int IdOwner { get; set; }

        /// <summary>
        /// The NotMapped values are not columns; IdPerson here is not a foreign key and stays zero
        /// unless calling code sets it.
        /// </summary>
        [NotMapped]
        public decimal Prize { get; set; }

        [NotMapped]
        public Boolean IsEnrolled { get; set; }

        [NotMapped]
        public int IdPerson { get; set; }

        [NotMapped]
        public Boolean Started { get; set; }

        [NotMapped]
        public string NameFacility { get; set; }

        [Column("over")]
        public Boolean Over { get; set; }

        public virtual Facility Facility { get; set; }

        public virtual Person Owner { get; set; }

        /// <summary>
        /// Holds per-category prize, draw and finished data, while Categories lists the categories
        /// themselves.
        /// </summary>
        public virtual ICollection<CategoriesInTournament> CategoriesInTournament { get; set; }

        public virtual ICollection<Category> Categories { get; set; }

        public virtual ICollection<EnrolledPlayers> EnrolledPlayers { get; set; }

        public virtual ICollection<Umpire> Umpires { get; set; }
    }
}
