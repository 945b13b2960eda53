// Named by DeleteReceipt.cs's using line; nothing from it is used yet.
namespace Briverix.Easylabel.Utils
{
}
