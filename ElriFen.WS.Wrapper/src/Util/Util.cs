// Namespaces the wrappers import; nothing in them is called.
namespace ElriFen.WS.Wrapper.Util { }
namespace ElriFen.WS.Wrapper.Util.TypeConvertion { }
