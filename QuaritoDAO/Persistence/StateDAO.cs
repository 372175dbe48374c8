/*
 * Gives State entities the shared GenericDAO data access, keyed by int.
 */
namespace QuaritoDAO.Persistence
{
    using Entity;
    using Generic;

    public class StateDAO : GenericDAO<State, int>
    {
    }
}
