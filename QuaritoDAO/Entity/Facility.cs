/*
 * Maps the Facility table: a named venue with a phone, an email and a description, located at one
 * Address, together with its pictures and the tournaments held there.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace QuaritoDAO.Entity
{
    [Table("Facility")]
	public class Facility
	{
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idFacility")]
        public int IdFacility { get; set; }

        [Column("nameFacility")]
        [MaxLength(50)]
        public string NameFacility { get; set; }

        /// <summary>
        /// A plain integer column; this class declares no foreign key or navigation property for
        /// it.
        /// </summary>
        [Column("owner")]
        public int Owner { get; set; }


        [Column("phone")]
        [MaxLength(11)]
        public string Phone { get; set; }

        [Column("email")]
        [MaxLength(50)]
        public string Email { get; set; }


        [Column("description")]
        [MaxLength(500)]
        public string Description { get; set; }

        [Column("idAddress")]
        [ForeignKey("Address")]
        public int IdAddress { get; set; }

        /// <summary>
        /// The initializer makes new objects start active, but a row loaded from the database
        /// overwrites it with the stored value.
        /// </summary>
        [Column("status")]
        public bool Status { get; set; } = true;

        public virtual Address Address { get; set; }

        public virtual ICollection<FacilityPicture> Pictures { get; set; }

        public virtual ICollection<Tournament> Tournaments { get; set; }

	}
}
