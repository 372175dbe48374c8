using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuaritoDAO.Entity
{
    /// <summary>
    /// One row per match slot in a draw's bracket, including byes and matches not yet played;
    /// scores live in Stats, one row per player.
    /// </summary>
    [Table("Match")]
    public class Match
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        [Column("idMatch")]
        public int IdMatch { get; set; }

        [Column("dateMatch")]
        public DateTime? DateMatch { get; set; }

        [Column("duration")]
        public TimeSpan? Duration { get; set; }


        //Null because could be a ByeMatch or a match that hasn't occurred yet
        [Column("idSurface")]
        [ForeignKey("Surface")]
        public int? IdSurface { get; set; }

        [Column("idRound")]
        [ForeignKey("Round")]
        public int? IdRound { get; set; }

        //Null because its the last match for some category in some draw 
        [Column("idNextMatch")]
        [ForeignKey("NextMatch")]
        public int? IdNextMatch { get; set; }

        [Column("idTournament")]
        [ForeignKey("Tournament")]
        public int? IdTournament { get; set; }

        /// <summary>
        /// Draw and Tournament are both stored, so a match can be found by tournament without going
        /// through the draw.
        /// </summary>
        [Column("idDraw")]
        [ForeignKey("Draw")]
        public int? IdDraw { get; set; }

        //Counts the match depth in the tournament path
        [Column("sequence")]
        public int? Sequence { get; set; }

        /// <summary>
        /// A bye match has no opponent to record, which is why surface and date may stay null.
        /// </summary>
        [Column("byeMatch")]
        public Boolean ByeMatch { get; set; }

        [Column("woMatch")]
        public Boolean WoMatch { get; set; }

        // os resultados ficam na tabela de Stats para evitar redundância
        // mas em Match fica o campo over para detertinar se a partida já foi de fato concluida ou se esta em andamento
        [Column("over")]
        public Boolean Over { get; set; }
        /// <summary>
        /// Not stored in the database; it holds a next-match reference while a bracket is built,
        /// before IdNextMatch can point at a saved row.
        /// </summary>
        [NotMapped]
        public Int32 NextMatchTemp { get; set; }

        //FKs
        public virtual Surface Surface { get; set; }
        public virtual Round Round { get; set; }
        /// <summary>
        /// Self-reference: following NextMatch from any match should end at the final, whose
        /// IdNextMatch is null.
        /// </summary>
        public virtual Match NextMatch { get; set; }
        public virtual Tournament Tournament { get; set; }
        public virtual Draw Draw { get; set; }
        /// <summary>
        /// Normally two rows, one per player, keyed by match and person.
        /// </summary>
        public virtual ICollection<Stats> MatchStats { get; set; }  // Stats é a tabela para adicionar o resultado e ter um histórico das estatísticas de todas as partidas dos usuários


    }
}
