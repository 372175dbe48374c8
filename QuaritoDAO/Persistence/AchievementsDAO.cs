/*
 * Gives Achievement entities the shared GenericDAO data access, keyed by int.
 */
namespace QuaritoDAO.Persistence
{
    using Entity;
    using Generic;

    public class AchievementsDAO : GenericDAO<Achievement, int>
    {
    }
}
