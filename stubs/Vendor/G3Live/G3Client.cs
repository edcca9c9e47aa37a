// Stands in for the monitor maker's client library (G3Live.G3Client): placeholder, the monitor issue writes it.
namespace G3Live
{
    public partial class G3Client
    {
    }
}
