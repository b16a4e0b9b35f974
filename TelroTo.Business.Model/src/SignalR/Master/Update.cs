/*
 * Base for update commands. ClassName records the concrete subclass name, for example
 * "DownloadUpdate", next to the given Id.
 */
namespace TelroTo.Business.Model.SignalR.Master
{
    public abstract class Update
    {
        public string ClassName { get; }
        public int Id { get; }

        protected Update(int id)
        {
            ClassName = GetType().Name;
            Id = id;
        }
    }
}
