/* Stand-in for the DHTML menu library's core (milonic_src.js), which is not served by any
   registry: only the calls the portal's menu templates make. "new menuname(name)" starts a menu,
   whose settings the template sets inside "with (milonic = ...)"; aI("key=value;...") adds an item
   (text, url, showmenu, type=disabled, pagematch, offclass, hotkey) to the menu started last. */
var _pfsMenus = {}, _pfsMenuOrder = [], milonic = null;
function menuname(name) {
    this.name = name;
    this.items = [];
    this.alwaysvisible = 0;
    this.orientation = "vertical";
    this.menuclass = "";
    this.drawn = false;
    this.anchor = document.currentScript;
    _pfsMenus[name] = this;
    _pfsMenuOrder.push(this);
    milonic = this;
}
function aI(text) {
    var item = {}, parts = text.split(";");
    for (var i = 0; i < parts.length; i++) {
        var eq = parts[i].indexOf("=");
        if (eq > 0) { item[parts[i].substring(0, eq)] = parts[i].substring(eq + 1); }
    }
    milonic.items.push(item);
}
