/*
 * Records a person's enrollment in a tournament and the category they play.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    [Table("EnrolledPlayers")]
    public class EnrolledPlayers
    {
        /// <summary>
        /// The key is person plus tournament only, so a person can enroll once per tournament and
        /// IdCategory holds a single category for that entry.
        /// </summary>
        [Key]
        [Column("idPerson", Order = 0)]
        [ForeignKey("Person")]
        public int IdPerson { get; set; }

        [Key]
        [Column("idTournament", Order = 1)]
        [ForeignKey("Tournament")]
        public int IdTournament { get; set; }

        [Column("idCategory")]
        [ForeignKey("Category")]
        public int IdCategory { get; set; }

        [Column("enrollmentDate")]
        public DateTime? EnrollmentDate { get; set; }

        public virtual Tournament Tournament { get; set; }

        public virtual Person Person { get; set; }

        public virtual Category Category { get; set; }
    }
}
