/*
 * Maps the Message table: a subject and a body sent to one User on a send date, with a read flag
 * and a read date.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace QuaritoDAO.Entity
{
    [Table("Message")]
    public class Message
    {
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Key]
        [Column("idMessage")]
        public int IdMessage { get; set; }

        [Column("subject")]
        [MaxLength(50)]
        public string Subject { get; set; }

        /// <summary>
        /// The property name differs from the column name, which is content.
        /// </summary>
        [Column("content")]
        [MaxLength(1000)]
        public string MessageBody { get; set; }

        [Column("idUser")]
        [ForeignKey("User")]
        public int IdUser { get; set; }

        [Column("sendDate")]
        public DateTime Date { get; set; }

        [Column("read")]
        public bool IsRead { get; set; }

        /// <summary>
        /// Nullable, so an unread message can have no read date.
        /// </summary>
        [Column("readDate")]
        public DateTime? ReadDate { get; set; }

        public virtual User User { get; set; }
    }
}
