namespace TelroTo.WebApi.Models
{
    /// <summary>A gpack item as the web API names it to peers: by its id.</summary>
    public class GpackItemId
    {
        public int Id { get; set; }
    }
}
