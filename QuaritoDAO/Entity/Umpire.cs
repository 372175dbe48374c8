/*
 * Assigns a person as umpire of a tournament; the two ids form the composite key, so a person is
 * listed once per tournament, and Name and Email are NotMapped extras.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    [Table("Umpire")]
    public class Umpire
    {
        [Key]
        [Column("idTournament", Order = 0)]
        [ForeignKey("Tournament")]
        public int IdTournament { get; set; }

        [Key]
        [Column("idPerson", Order = 1)]
        [ForeignKey("Person")]
        public int IdPerson { get; set; }

        [NotMapped]
        public string Name { get; set; }

        [NotMapped]
        public string Email { get; set; }

        public virtual Tournament Tournament { get; set; }

        public virtual Person Person { get; set; }
    }
}
