/*
 * A lookup of round names of up to 30 characters; Matches gathers the matches whose nullable
 * IdRound points here, so a match may have no round.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    [Table("Round")]
    public class Round
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idRound")]
        public int IdRound { get; set; }

        [Column("nameRound")]
        [MaxLength(30)]
        public string NameRound { get; set; }

        public virtual ICollection<Match> Matches { get; set; }

    }
}
