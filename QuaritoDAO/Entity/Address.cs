/*
 * Maps the Address table, which links a street address to a City by foreign key and has an
 * optional house number and coordinates, and formats the address as one line of text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Web;

namespace QuaritoDAO.Entity
{
    [Table("Address")]
    public class Address
    {

        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idAddress")]
        public int IdAddress { get; set; }

        [Column("street")]
        [MaxLength(100)]
        public string Street { get; set; }

        [Column("number")]
        public int? Number { get; set; }

        [Column("zipCode")]
        [MaxLength(15)]
        public string ZipCode { get; set; }

        [Column("detail")]
        [MaxLength(200)]
        public string Detail { get; set; }

        [Column("neighborhood")]
        [MaxLength(100)]
        public string Neighborhood { get; set; }

        [Column("idCity")]
        [ForeignKey("City")]
        public int IdCity { get; set; }

        [Column("latitude")]
        public double? Latitude { get; set; }

        [Column("longitude")]
        public double? Longitude { get; set; }

        public virtual City City { get; set; }

        /// <summary>
        /// Joins street, number, neighborhood, city, state and zip with commas; City and City.State
        /// must be loaded or this throws NullReferenceException, and a null Number prints as
        /// nothing.
        /// </summary>
        public override string ToString()
        {
            // The zip is split after its fifth character, so "12345678" becomes "12345-678"; a
            // null or empty zip leaves the text ending in a comma and space.
            return Street + ", " + Number + ", " + Neighborhood + ", " + City.NameCity + ", " + City.State.NameState + ", " + (!String.IsNullOrEmpty(ZipCode) ? new String(ZipCode.Take(5).ToArray()) + "-" + new String(ZipCode.Skip(5).ToArray()): "");
        }

    }
}
