// Named by a using alias in Com_RewasureExchangeItem.cs; nothing of it is used.
namespace ExportProtoCols { }
