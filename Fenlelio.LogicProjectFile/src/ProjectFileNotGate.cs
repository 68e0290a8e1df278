using System.Xml.Serialization;

namespace Fenlelio.LogicProjectFile
{
}
