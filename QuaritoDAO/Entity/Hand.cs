/*
 * A lookup of hand values with an identity key and a 20-character description.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web.Script.Serialization;

namespace QuaritoDAO.Entity
{
    [Table("Hand")]
    public class Hand
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idHand")]
        public int IdHand { get; set; }

        [Column("description")]
        [MaxLength(20)]
        public string Description { get; set; }

        /// <summary>
        /// Hidden from JavaScriptSerializer so that serializing a person's hand does not loop back
        /// through its people.
        /// </summary>
        [ScriptIgnore]
        public virtual ICollection<Person> People { get; set; }
    }
}
