/*
 * Builds the umpire list for one tournament by joining Umpire rows to Person and User on IdPerson,
 * then projecting each umpire's name and email into new Umpire objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuaritoDAO.Entity;
using QuaritoDAO.Generic;
using Utils;

namespace QuaritoDAO.Persistence
{
    public class UmpireDAO : GenericDAO<Umpire, int>
    {
        public static List<Umpire> FindByTournament(int IdTournament)
        {
            try
            {
                using (Connection Context = new Connection())
                {
                    var result = from u in Context.DbSetUmpire
                                        join p in Context.DbSetPerson
                                        on u.IdPerson equals p.IdPerson
                                 select new { u, p };

                    var result2 = from u in result
                                  join us in Context.DbSetUser on u.u.IdPerson equals us.IdPerson
                                  select new { u, us };

                    // ToList runs the whole join before the IdTournament filter, so the filter is
                    // applied in memory; umpires without a matching Person or User row are dropped
                    // by the inner joins.
                    return result2.ToList().Where(x => x.u.u.IdTournament == IdTournament).Select(x => new Umpire
                    {
                        Email = x.us.Email,
                        IdPerson = x.u.u.IdPerson,
                        IdTournament = x.u.u.IdTournament,
                        Name = x.u.p.FullName
                    }).ToList();
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
