#!/usr/bin/env bash
# The updater's jobs as a person runs them, under X (the test command runs this under xvfb-run):
# the controller stand-in on a pseudo-terminal, buttons clicked with xdotool, and what the window
# shows read from its X windows, which Mono names after each control's text.
cd "$(dirname "$0")/.." || exit 1
port=/dev/ttyUSB9 flash=$(mktemp) image=$(mktemp)
passed=0 failed=0 updater= controller= ns= link=
if [ -L $port ]; then rm $port; fi

# A /dev of its own for the updater, with the host's pseudo-terminals and no serial port: the
# stand-in links its port into it from outside, through $link.
own_dev() {
    unshare -m sh -c 'mount --bind /dev/pts /mnt && mount -t tmpfs none /dev && mkdir /dev/pts && mount --move /mnt /dev/pts && mknod -m 666 /dev/null c 1 3 && mknod -m 666 /dev/urandom c 1 9 && exec sleep 600' &
    ns=$! link=/proc/$!/root$port
    until [ "$(cat /proc/$ns/comm)" = sleep ]; do sleep 0.1; done
}
# The stand-in answers each reply of more than one byte in two pieces.
controller() {
    mono stubs/bin/Controller.exe ${link:-$port} "$flash" "$@" & controller=$!
    until [ -L ${link:-$port} ]; do sleep 0.1; done
}
updater() {
    LD_PRELOAD=$PWD/stubs/bin/ptyioctl.so ${ns:+nsenter -t $ns -m --wd=$PWD} mono stubs/bin/SerialLauncher.exe src/bin/Debug/Bootloader.exe &
    updater=$!
    shows '^Torvetra DCC e-Link ver 1\.07$'
}
# Waits up to 40 s for a window whose name matches.
shows() {
    for _ in $(seq 200); do xdotool search --onlyvisible --name "$1" >/dev/null && return; sleep 0.2; done
    echo "not shown: $1"; return 1
}
click() { xdotool mousemove --window "$(xdotool search --name "$1" | head -1)" 5 5 click 1; }
# Waits up to 90 s for the updater to end with exit code 0; fails if a window named as given shows.
ends() {
    for _ in $(seq 450); do
        kill -0 $updater 2>/dev/null || break
        if [ "$1" ] && xdotool search --onlyvisible --name "$1" >/dev/null; then echo "shown: $1"; return 1; fi
        sleep 0.2
    done
    ! kill -0 $updater 2>/dev/null && wait $updater
}
# The stand-in has ended and its flash holds the HEX image.
flashed() {
    wait $controller && objcopy -I ihex -O binary --gap-fill 0xff src/Resources/HitUSB.hex "$image" && cmp "$flash" "$image"
}
run() {
    if "$1"; then passed=$((passed + 1)); echo "ok: $1"; else failed=$((failed + 1)); echo "FAILED: $1"; fi
    kill $updater $controller $ns 2>/dev/null; wait
    if [ -L $port ]; then rm $port; fi
    ns= link=
}

start_refresh_check_and_update() {
    updater && controller && click '^Refresh$' && click '^Update Proceed$' \
        && shows 'Current version:1\.07' && shows '^Continue$' && click '^Continue$' && ends && flashed
}
wrong_device_then_exit() {
    controller 2 && updater && shows "^$port\$" && click '^Update Proceed$' \
        && shows '^Uncorrect device! Please exit!$' && click '^Exit$' && ends
}
no_port_warns() {
    own_dev && updater && shows 'No connection is detected' && click '^Exit$' && ends
}
unplugged_then_update_proceed_warns() {
    own_dev && controller && updater && shows "^$port\$" && kill $controller && rm $link \
        && click '^Refresh$' && click '^Update Proceed$' && shows '^No connection is detected!' \
        && click '^Exit$' && ends
}
# Its port is back 5 s after the 15 s wait, and erasing and programming take 35 s.
slow_controller_updates() {
    own_dev && controller 1 20 5 && updater && click '^Update Proceed$' && shows '^Continue$' \
        && click '^Continue$' && ends 'Erase/Programming Fail' && flashed
}
# Its port is back under another name: reopening fails, is shown, and the updater ends.
port_renamed_shows_error() {
    own_dev && controller 1 -1 && updater && click '^Update Proceed$' && shows '^Continue$' \
        && click '^Continue$' && : > ${link%9}8 && shows '^IOException$' && click '^OK$' && ends
}

run start_refresh_check_and_update
run wrong_device_then_exit
run no_port_warns
run unplugged_then_update_proceed_warns
run slow_controller_updates
run port_renamed_shows_error
rm -f "$flash" "$image"
echo "jobs: $passed passed, $failed failed"
[ $failed = 0 ]
