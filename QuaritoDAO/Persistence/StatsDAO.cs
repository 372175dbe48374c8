using QuaritoDAO.Entity;
using QuaritoDAO.Generic;

namespace QuaritoDAO.Persistence
{
    /// <summary>
    /// Binds the generic data access base to Stats entities keyed by int.
    /// </summary>
    public class StatsDAO : GenericDAO<Stats, int>
    {
    }
}
