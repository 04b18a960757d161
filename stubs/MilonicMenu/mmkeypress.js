/* Stand-in for the DHTML menu library's keyboard add-on (mmkeypress.js): Alt and an item's hotkey
   follow that item's link. */
document.addEventListener("keydown", function (e) {
    if (!e.altKey) { return; }
    var li = document.querySelector("li[data-hotkey='" + String.fromCharCode(e.keyCode) + "'] > a");
    if (li) { e.preventDefault(); window.location.href = li.href; }
});
