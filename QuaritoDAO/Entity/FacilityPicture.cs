/*
 * Maps the FacilityPicture table. Each row holds one picture path of up to 200 characters and
 * belongs to a Facility through IdFacility, so a facility can have many pictures.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace QuaritoDAO.Entity
{
    [Table("FacilityPicture")]
	public class FacilityPicture
	{

        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idPicture")]
        public int IdPicture { get; set; }

        [Column("path")]
        [MaxLength(200)]
        public string Path { get; set; }

        [Column("idFacility")]
        [ForeignKey("Facility")]
        public int IdFacility { get; set; }

        public virtual Facility Facility { get; set; }

	}
}
