/* $.waitFor(selector): a promise resolved with the matches once the selector matches something
   in the page, or rejected after ten seconds. */
(function ($) {
    $.waitFor = function (selector) {
        var deferred = $.Deferred(), tries = 0;
        (function poll() {
            var found = $(selector);
            if (found.length) { deferred.resolve(found); }
            else if (++tries < 200) { setTimeout(poll, 50); }
            else { deferred.reject(); }
        })();
        return deferred.promise();
    };
})(jQuery);
