/*
 * Maps the City table: a city name of up to 50 characters that belongs to one State through the
 * IdState foreign key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace QuaritoDAO.Entity
{
    [Table("City")]
	public class City
	{
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idCity")]
        public int IdCity { get; set; }

        [Column("nameCity")]
        [MaxLength(50)]
        public string NameCity { get; set; }

        public virtual State State { get; set; }

        [ForeignKey("State")]
        [Column("idState")]
        public int IdState { get; set; }

	}
}
