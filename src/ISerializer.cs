public interface ISerializer
{
}
