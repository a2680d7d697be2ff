// Stand-in for the CnControls input package: the scripts only import its namespace.
namespace CnControls
{
}
