namespace Gui { }
