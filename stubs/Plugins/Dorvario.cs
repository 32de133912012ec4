// Stands in for the Dorvario plug-in's namespace (imported by the model scripts, no member used).
namespace Dorvario
{
}
