namespace DorvoTec.Extensions { }
