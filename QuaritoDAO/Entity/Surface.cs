/*
 * A lookup of surface names of up to 20 characters; Matches gathers the matches whose nullable
 * IdSurface points here, so matches without a surface are absent from it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    [Table("Surface")]
    public class Surface
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idSurface")]
        public int IdSurface { get; set; }

        [Column("nameSurface")]
        [MaxLength(20)]
        public string NameSurface { get; set; }

        public virtual ICollection<Match> Matches { get; set; }

    }
}
