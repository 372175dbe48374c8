/*
 * Maps the State table: a name and a two-letter uf code, with its cities; ScriptIgnore stops
 * JavaScriptSerializer from walking from a state into its cities.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;
using System.Web.Script.Serialization;

namespace QuaritoDAO.Entity
{
    [Table("State")]
    public class State
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idState")]
        public int IdState { get; set; }

        [Column("nameState")]
        [MaxLength(50)]
        public string NameState { get; set; }

        [Column("uf")]
        [MaxLength(2)]
        public string Uf { get; set; }

        [ScriptIgnore]
        public virtual ICollection<City> Cities { get; set; }
    }
}
