/* Stand-in for the DHTML menu library's DOM renderer (mmenudom.js): drawMenus() writes every menu
   marked alwaysvisible as a list just before the script that defined it; an item's showmenu
   becomes a nested list that the style sheet opens on hover. */
function _pfsMenuList(menu, depth) {
    var ul = document.createElement("ul");
    ul.className = "pfsMenu " + menu.orientation + " " + menu.menuclass;
    for (var i = 0; i < menu.items.length; i++) {
        var item = menu.items[i], li = document.createElement("li");
        var label = document.createElement(item.url && item.type != "disabled" ? "a" : "span");
        label.innerHTML = item.text || "";
        if (label.tagName == "A") { label.href = item.url.replace(/%3B/g, ";"); }
        li.appendChild(label);
        li.className = (item.offclass || "") + (item.pagematch !== undefined ? " selected" : "") + (item.type == "disabled" ? " disabled" : "");
        if (item.hotkey) { li.setAttribute("data-hotkey", item.hotkey); }
        var sub = _pfsMenus[item.showmenu];
        if (sub && depth < 10) { li.appendChild(_pfsMenuList(sub, depth + 1)); }
        ul.appendChild(li);
    }
    return ul;
}
function drawMenus() {
    for (var i = 0; i < _pfsMenuOrder.length; i++) {
        var menu = _pfsMenuOrder[i];
        if (menu.alwaysvisible && !menu.drawn && menu.anchor) {
            menu.anchor.parentNode.insertBefore(_pfsMenuList(menu, 0), menu.anchor);
            menu.drawn = true;
        }
    }
}
