// Stand-in for the Lean GUI plug-in: src/ only names its namespace in a using line.
namespace Lean.Gui
{
}
